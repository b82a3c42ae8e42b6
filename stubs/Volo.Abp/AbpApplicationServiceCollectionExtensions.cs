// Stand-in for ABP's application start-up: what AddApplication does for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Microsoft.Extensions.DependencyInjection;

public static class AbpApplicationServiceCollectionExtensions
{
    /// <summary>
    /// Loads the startup module and the modules it depends on, dependencies first and each once:
    /// registers the ITransientDependency classes of each module's assembly, then calls its ConfigureServices.
    /// </summary>
    public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services)
        where TStartupModule : AbpModule
    {
        var context = new ServiceConfigurationContext(services);
        var assemblies = new HashSet<Assembly>();

        // Only ConfigureServices runs; ABP also calls PreConfigureServices and
        // PostConfigureServices on every module.
        foreach (var moduleType in AddWithDependencies(typeof(TStartupModule), new List<Type>()))
        {
            if (assemblies.Add(moduleType.Assembly))
            {
                AddTransientDependencies(services, moduleType.Assembly);
            }

            ((AbpModule)Activator.CreateInstance(moduleType)).ConfigureServices(context);
        }

        return services;
    }

    private static List<Type> AddWithDependencies(Type moduleType, List<Type> moduleTypes)
    {
        if (moduleTypes.Contains(moduleType))
        {
            return moduleTypes;
        }

        foreach (var dependsOn in moduleType.GetCustomAttributes<DependsOnAttribute>())
        {
            foreach (var dependedType in dependsOn.DependedTypes)
            {
                AddWithDependencies(dependedType, moduleTypes);
            }
        }

        moduleTypes.Add(moduleType);
        return moduleTypes;
    }

    /// <summary>
    /// Registers each class as itself and as its default interfaces: those whose name, less the leading I,
    /// ends the class name (EfCoreHashFunction -> IHashFunction).
    /// </summary>
    private static void AddTransientDependencies(IServiceCollection services, Assembly assembly)
    {
        // ABP also registers ISingletonDependency and IScopedDependency classes; this stub does
        // not.
        var types = assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(ITransientDependency).IsAssignableFrom(t));

        foreach (var type in types)
        {
            services.AddTransient(type);

            foreach (var serviceType in type.GetInterfaces().Where(i => type.Name.EndsWith(i.Name.Substring(1))))
            {
                services.AddTransient(serviceType, type);
            }
        }
    }
}
