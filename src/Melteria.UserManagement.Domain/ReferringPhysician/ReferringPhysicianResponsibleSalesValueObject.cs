/*
 * A class that declares no members, so it carries no data.
 */
namespace Melteria.UserManagement.ReferringPhysician;

public class ReferringPhysicianResponsibleSalesValueObject
{
}
