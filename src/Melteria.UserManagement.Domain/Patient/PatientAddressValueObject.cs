/*
 * Declares no members; PatientEntity.Address is of this type.
 */
namespace Melteria.UserManagement.Patient;

public class PatientAddressValueObject
{
}
