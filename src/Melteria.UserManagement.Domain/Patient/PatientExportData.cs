/*
 * The flat row that StreamPatientsAsync yields and the host prints as JSON. Compared with
 * PatientEntity, it has no HashedId, CreationTime or collections, but it carries plain strings
 * such as PhoneNumber.
 */
using System;

namespace Melteria.UserManagement.Patient;

public class PatientExportData
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string PlatformUniqueId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public Gender Gender { get; set; }
    public DateTime DateOfBirth { get; set; }
    public bool IsVip { get; set; }
    public string PhoneNumber { get; set; }
    public string Nationality { get; set; }
    public string IdentityType { get; set; }
    public string IdentityValue { get; set; }
}
