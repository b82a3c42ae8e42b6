/*
 * Two values that classify a patient and filter the patient stream.
 */
namespace Melteria.UserManagement.Patient;

public enum Gender
{
    Male,
    Female
}
