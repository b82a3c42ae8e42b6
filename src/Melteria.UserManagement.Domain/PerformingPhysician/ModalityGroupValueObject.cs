/*
 * A modality group, given by id and name, tied to a calculation row by that row's long id.
 */
using System;

namespace Melteria.UserManagement.PerformingPhysician;

public class ModalityGroupValueObject
{
    public long PerformingPhysicianModalityGroupCalculationId { get; set; }
    public Guid ModalityGroupId { get; set; }
    public string ModalityGroupName { get; set; }
}
