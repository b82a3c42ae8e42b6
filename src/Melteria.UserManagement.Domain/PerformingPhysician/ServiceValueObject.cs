/*
 * A service, given by id and name, tied to a service-calculation row's long id.
 */
using System;

namespace Melteria.UserManagement.PerformingPhysician;

public class ServiceValueObject
{
    public long PerformingPhysicianServiceCalculationId { get; set; }
    public Guid ServiceId { get; set; }
    public string ServiceName { get; set; }
}
