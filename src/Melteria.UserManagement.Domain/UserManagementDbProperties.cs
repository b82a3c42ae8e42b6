/*
 * Database settings for the module: an empty table prefix and a null schema.
 */
namespace Melteria.UserManagement;

public static class UserManagementDbProperties
{
    public const string DbTablePrefix = "";

    public const string DbSchema = null;
}
