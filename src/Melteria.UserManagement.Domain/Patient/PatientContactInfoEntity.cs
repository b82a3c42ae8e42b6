/*
 * One patient contact row: PatientId links it, ContactInfoId holds its kind and Value holds the
 * entry.
 */
using System;

namespace Melteria.UserManagement.Patient;

public class PatientContactInfoEntity
{
    public Guid Id { get; set; }
    public Guid PatientId { get; set; }
    public PatientEntity Patient { get; set; }
    public ContactInfoType ContactInfoId { get; set; }
    public string Value { get; set; }
}
