/*
 * An ABP module that declares no dependencies and configures nothing itself.
 */
using Volo.Abp.Modularity;

namespace Melteria.UserManagement;

public class UserManagementDomainModule : AbpModule
{
}
