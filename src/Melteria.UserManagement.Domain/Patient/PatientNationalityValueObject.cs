/*
 * A patient's nationality, held as its name alone.
 */
namespace Melteria.UserManagement.Patient;

public class PatientNationalityValueObject
{
    public string NationalityName { get; set; }
}
