/*
 * A patient's identity type, held as a pair of strings: a name and a value.
 */
namespace Melteria.UserManagement.Patient;

public class PatientIdentityTypeValueObject
{
    public string IdentityTypeName { get; set; }
    public string IdentityTypeValue { get; set; }
}
