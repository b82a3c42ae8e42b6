/*
 * A calculated decimal for a performing physician, flagged by IsPercentage, over a list of
 * services that point back through this row's long Id.
 */
using System;
using System.Collections.Generic;

namespace Melteria.UserManagement.PerformingPhysician;

public class PerformingPhysicianServiceCalculationEntity
{
    public long Id { get; set; }
    public Guid PerformingPhysicianId { get; set; }
    public decimal CalculatedValue { get; set; }
    public bool IsPercentage { get; set; }
    public ICollection<ServiceValueObject> Services { get; set; } = new List<ServiceValueObject>();
}
