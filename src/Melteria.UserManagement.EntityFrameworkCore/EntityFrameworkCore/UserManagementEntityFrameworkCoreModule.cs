/*
 * Registers UserManagementDbContext with ABP's dependency injection after the shared EF Core,
 * domain and ABP EF Core modules it depends on have loaded.
 */
using Melteria.Shared.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Melteria.UserManagement.EntityFrameworkCore
{
    [DependsOn(
        typeof(sharedEntityFrameworkCoreModule),
        typeof(UserManagementDomainModule),
        typeof(AbpEntityFrameworkCoreModule)
    )]
    public class UserManagementEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddAbpDbContext<UserManagementDbContext>(options =>
            {
                // With includeAllEntities set, default repositories are created for every entity
                // type in the context, not only for aggregate roots.
                options.AddDefaultRepositories(
                    includeAllEntities: true
                );
            });
        }
    }
}
