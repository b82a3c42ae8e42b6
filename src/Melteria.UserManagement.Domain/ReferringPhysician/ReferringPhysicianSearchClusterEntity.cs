/*
 * A row tied to one referring physician by ReferringPhysicianId and its navigation.
 */
using System;

namespace Melteria.UserManagement.ReferringPhysician;

public class ReferringPhysicianSearchClusterEntity
{
    public Guid Id { get; set; }
    public Guid ReferringPhysicianId { get; set; }
    public ReferringPhysicianEntity ReferringPhysician { get; set; }
}
