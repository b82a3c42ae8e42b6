/*
 * One contact row linked to its referring physician by id and navigation.
 */
using System;

namespace Melteria.UserManagement.ReferringPhysician;

public class ReferringPhysicianContactInfoEntity
{
    public Guid Id { get; set; }
    public Guid ReferringPhysicianId { get; set; }
    public ReferringPhysicianEntity ReferringPhysician { get; set; }
}
