// Stand-in for ABP's Volo.Abp.DependencyInjection.ITransientDependency: AddApplication registers its classes as transient.
namespace Volo.Abp.DependencyInjection;

public interface ITransientDependency
{
}
