// Stand-in for ABP's Volo.Abp.EntityFrameworkCore.Modeling. ABP's conventions configure its own base entity
// types (auditing, soft delete, extra properties); the entities here don't use them, so there is nothing to set.
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Volo.Abp.EntityFrameworkCore.Modeling;

public static class EntityTypeBuilderExtensions
{
    public static void ConfigureByConvention(this EntityTypeBuilder b)
    {
    }
}
