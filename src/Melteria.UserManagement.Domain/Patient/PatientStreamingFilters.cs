/*
 * Filters for the patient stream and count, each of them nullable; the host reads them from JSON
 * or leaves them all null.
 */
using System;

namespace Melteria.UserManagement.Patient;

public class PatientStreamingFilters
{
    public Guid? LastProcessedId { get; set; }
    public string Code { get; set; }
    public Gender? Gender { get; set; }
    public bool? IsVip { get; set; }
    public DateTime? DateOfBirthFrom { get; set; }
    public DateTime? DateOfBirthTo { get; set; }
    public DateTime? CreatedFrom { get; set; }
    public DateTime? CreatedTo { get; set; }
}
