/*
 * A performing physician's contact row, holding only its id and the link back.
 */
using System;

namespace Melteria.UserManagement.PerformingPhysician;

public class PerformingPhysicianContactInfoEntity
{
    public Guid Id { get; set; }
    public Guid PerformingPhysicianId { get; set; }
    public PerformingPhysicianEntity PerformingPhysician { get; set; }
}
