/*
 * One row per cluster, tied to its patient by PatientId and navigation.
 */
using System;

namespace Melteria.UserManagement.Patient;

public class PatientSearchClusterEntity
{
    public Guid Id { get; set; }
    public Guid PatientId { get; set; }
    public PatientEntity PatientEntity { get; set; }
}
