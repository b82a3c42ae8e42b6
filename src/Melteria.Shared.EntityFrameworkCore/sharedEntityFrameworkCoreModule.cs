/*
 * An empty ABP module that adds no services or configuration of its own.
 */
using Volo.Abp.Modularity;

namespace Melteria.Shared.EntityFrameworkCore;

public class sharedEntityFrameworkCoreModule : AbpModule
{
}
