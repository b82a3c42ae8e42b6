using Melteria.Shared.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class SharedModelBuilderExtensions
{
    private const string CodeSequenceName = "CodeSequence";

    /// <summary>
    /// Adds the sequence that entity codes come from.
    /// </summary>
    public static void AddCodeSequence(this ModelBuilder builder)
    {
        builder.HasSequence<long>(CodeSequenceName);
    }

    /// <summary>
    /// Maps AbpExtEfFunctions.CreateHash to the create_hash SQL function.
    /// </summary>
    public static void CreateHashFunction(this ModelBuilder builder)
    {
        builder.HasDbFunction(typeof(AbpExtEfFunctions).GetMethod(nameof(AbpExtEfFunctions.CreateHash)))
            .HasName("create_hash");
    }

    /// <summary>
    /// Gives an entity's string Code its default from the code sequence; entities without Code are left alone.
    /// </summary>
    public static void ConfigureByConventionExt(this EntityTypeBuilder b)
    {
        if (b.Metadata.ClrType.GetProperty("Code")?.PropertyType == typeof(string))
        {
            b.Property<string>("Code").HasDefaultValueSql($"nextval('\"{CodeSequenceName}\"')::text");
        }
    }
}
