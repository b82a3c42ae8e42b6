// Stand-in for ABP's Volo.Abp.Domain.Services.DomainService; none of its members are used here.
namespace Volo.Abp.Domain.Services;

public abstract class DomainService
{
}
