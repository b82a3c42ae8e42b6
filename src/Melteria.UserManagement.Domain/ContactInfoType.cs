/*
 * Kinds of contact entry: Phone is 0 and WhatsApp is 1, by enum order.
 */
namespace Melteria.UserManagement;

public enum ContactInfoType
{
    Phone,
    WhatsApp
}
