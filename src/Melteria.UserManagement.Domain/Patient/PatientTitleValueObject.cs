/*
 * A class that declares no members, so it carries no data.
 */
namespace Melteria.UserManagement.Patient;

public class PatientTitleValueObject
{
}
