// Stand-in for ABP's Volo.Abp.EntityFrameworkCore: the DbContext base, its module and its registration,
// handed on to EF Core's AddDbContext. The host sets the database provider (services.ConfigureDbContext<T>).
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.EntityFrameworkCore
{
    public interface IEfCoreDbContext
    {
        DatabaseFacade Database { get; }
    }

    public abstract class AbpDbContext<TDbContext> : DbContext, IEfCoreDbContext, ITransientDependency
        where TDbContext : DbContext
    {
        protected AbpDbContext(DbContextOptions<TDbContext> options)
            : base(options)
        {
        }
    }

    public class AbpEntityFrameworkCoreModule : AbpModule
    {
    }

    public class AbpDbContextRegistrationOptions
    {
        // ABP's repositories are outside this stand-in: the option is taken and no repository is registered.
        public void AddDefaultRepositories(bool includeAllEntities = false)
        {
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpEfCoreServiceCollectionExtensions
    {
        public static IServiceCollection AddAbpDbContext<TDbContext>(
            this IServiceCollection services,
            Action<Volo.Abp.EntityFrameworkCore.AbpDbContextRegistrationOptions> optionsBuilder = null)
            where TDbContext : DbContext
        {
            optionsBuilder?.Invoke(new Volo.Abp.EntityFrameworkCore.AbpDbContextRegistrationOptions());
            return services.AddDbContext<TDbContext>(ServiceLifetime.Transient);
        }
    }
}
