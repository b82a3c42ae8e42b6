/*
 * Declares no members; ReferringPhysicianEntity imports this namespace to use the type as its
 * Address.
 */
namespace gardenor.lims.adminpanel.Doctor;

public class ReferringPhysicianAddressValueObject
{
}
