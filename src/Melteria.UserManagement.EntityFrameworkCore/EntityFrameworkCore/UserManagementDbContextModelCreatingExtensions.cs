/*
 * Builds the Entity Framework Core model for the user management module through two ModelBuilder
 * extension methods. One marks four calculation and value-object types as owned. The other maps
 * each physician, patient, contact-info, search-cluster and local-user entity to its own table in
 * UserManagementDbProperties.DbSchema, with a name made of DbTablePrefix plus a fixed string. It
 * also sets the required one-to-many links between these entities, and stores address-like values
 * and nested calculation collections as owned data under their parent.
 */
using Melteria.UserManagement;
using System;
using System.Collections.Generic;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore.Modeling;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Melteria.UserManagement.UserStorage;
using Melteria.UserManagement.Patient;
using Melteria.UserManagement.ReferringPhysician;
using Melteria.UserManagement.PerformingPhysician;

namespace Melteria.UserManagement.EntityFrameworkCore;

public static class UserManagementDbContextModelCreatingExtensions
{
    /// <summary>
    /// Registers four types as owned for the whole model, so EF Core never maps them as standalone
    /// entity types wherever they are found. Their tables and keys are set up later inside the
    /// OwnsMany blocks of ConfigureUserManagement.
    /// </summary>
    public static void ConfigureUserManagementOwnedTypes(
      this ModelBuilder builder)
    {
        Check.NotNull(builder, "builder");
        // Each of these four types is reached only through a PerformingPhysicianEntity collection
        // below: the two calculation types directly, and the two value objects one level deeper.
        builder.Owned<PerformingPhysicianModalityGroupCalculationEntity>();
        builder.Owned<ModalityGroupValueObject>();
        builder.Owned<PerformingPhysicianServiceCalculationEntity>();
        builder.Owned<ServiceValueObject>();
    }

    /// <summary>
    /// Configures every entity type of the module on the given builder. Each entity block is
    /// independent, but a relationship is described from both ends (HasOne/WithMany on the child,
    /// HasMany/WithOne on the parent). EF Core merges the two ends into one relationship only when
    /// they name the same navigations and foreign key. Changing one side alone would produce a
    /// second relationship or a model-building error.
    /// </summary>
    public static void ConfigureUserManagement(
       this ModelBuilder builder)
    {
        // Rejects a null builder before anything is added to the model.
        Check.NotNull(builder, "builder");
        builder.AddCodeSequence();
        builder.CreateHashFunction();

        builder.Entity<ReferringPhysicianContactInfoEntity>((Action<EntityTypeBuilder<ReferringPhysicianContactInfoEntity>>)(b =>
        {
            // The table name comes from this string, not from the class, so the table is the
            // prefix followed by "ReferringPhysicianContactInfoEntity" and renaming the class
            // leaves the table unchanged.
            b.ToTable<ReferringPhysicianContactInfoEntity>(UserManagementDbProperties.DbTablePrefix + "ReferringPhysicianContactInfoEntity", UserManagementDbProperties.DbSchema);
            // A required relationship makes ReferringPhysicianId non-nullable. By EF Core's
            // default for required relationships, deleting the physician cascades to its contact
            // rows.
            b.HasOne(x => x.ReferringPhysician).WithMany(x => x.ReferringPhysicianContactInfo).HasForeignKey(x => x.ReferringPhysicianId).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));

        builder.Entity<ReferringPhysicianEntity>((Action<EntityTypeBuilder<ReferringPhysicianEntity>>)(b =>
        {
            b.ToTable<ReferringPhysicianEntity>(UserManagementDbProperties.DbTablePrefix + "ReferringPhysicianEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
            // OwnsOne keeps these three values in the physician's own table as extra columns,
            // named by EF Core's convention with the navigation name as prefix, so they have no
            // table or key of their own.
            b.OwnsOne(x => x.Address);
            b.OwnsOne(x => x.CoveragePlan);
            b.OwnsOne(x => x.ResponsibleSales);
            // Mirrors the relationships set on the contact-info and search-cluster entities; the
            // navigation and key names here must match those blocks exactly.
            b.HasMany(x => x.ReferringPhysicianContactInfo).WithOne(x => x.ReferringPhysician).HasForeignKey(x => x.ReferringPhysicianId).IsRequired(true);
            b.HasMany(x => x.ReferringPhysicianSearchCluster).WithOne(x => x.ReferringPhysician).HasForeignKey(x => x.ReferringPhysicianId).IsRequired(true);
        }));

        builder.Entity<ReferringPhysicianSearchClusterEntity>((Action<EntityTypeBuilder<ReferringPhysicianSearchClusterEntity>>)(b =>
        {
            b.ToTable<ReferringPhysicianSearchClusterEntity>(UserManagementDbProperties.DbTablePrefix + "ReferringPhysicianSearchClusterEntity", UserManagementDbProperties.DbSchema);
            b.HasOne(x => x.ReferringPhysician).WithMany(x => x.ReferringPhysicianSearchCluster).HasForeignKey(x => x.ReferringPhysicianId).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));



        builder.Entity<PerformingPhysicianContactInfoEntity>((Action<EntityTypeBuilder<PerformingPhysicianContactInfoEntity>>)(b =>
        {
            b.ToTable<PerformingPhysicianContactInfoEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianContactInfoEntity", UserManagementDbProperties.DbSchema);
            b.HasOne(x => x.PerformingPhysician).WithMany(x => x.PerformingPhysicianContactInfo).HasForeignKey(x => x.PerformingPhysicianId).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));

        builder.Entity<PerformingPhysicianEntity>((Action<EntityTypeBuilder<PerformingPhysicianEntity>>)(b =>
        {
            b.ToTable<PerformingPhysicianEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
            b.HasMany(x => x.PerformingPhysicianContactInfo).WithOne(x => x.PerformingPhysician).HasForeignKey(x => x.PerformingPhysicianId).IsRequired(true);
            b.HasMany(x => x.PerformingPhysicianSearchCluster).WithOne(x => x.PerformingPhysician).HasForeignKey(x => x.PerformingPhysicianId).IsRequired(true);
            // Each modality-group calculation is stored in its own table,
            // PerformingPhysicianModalityGroups, and can exist only as part of one performing
            // physician.
            b.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianModalityGroupCalculationEntity>>>)(x => x.ModalityGroups), (Action<OwnedNavigationBuilder<PerformingPhysicianEntity, PerformingPhysicianModalityGroupCalculationEntity>>)(mg =>
            {
                mg.ToTable<PerformingPhysicianEntity, PerformingPhysicianModalityGroupCalculationEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianModalityGroups", UserManagementDbProperties.DbSchema);

                mg.Property(s => s.PerformingPhysicianId).IsRequired(true);
                // Uses the entity's own PerformingPhysicianId property as the link to the owning
                // physician instead of a shadow key; it is required, so a calculation row cannot
                // exist without its owner.
                mg.WithOwner().HasForeignKey(s => s.PerformingPhysicianId);
                mg.Property(s => s.CalculatedValue).IsRequired(true);
                // Gives each calculation row a key of its own instead of the owner-based composite
                // key. This Id is the key that the nested ModalityGroups rows point back to.
                mg.HasKey(s => s.Id);
                mg.Property(s => s.IsPercentage).IsRequired(true);
                // A second level of ownership: each calculation holds a list of modality groups,
                // stored in the "ModalityGroups" table. They are read and saved only together with
                // their calculation and physician.
                mg.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, IEnumerable<ModalityGroupValueObject>>>)(d => d.ModalityGroups), (Action<OwnedNavigationBuilder<PerformingPhysicianModalityGroupCalculationEntity, ModalityGroupValueObject>>)(p =>
                {
                    p.ToTable<PerformingPhysicianModalityGroupCalculationEntity, ModalityGroupValueObject>(UserManagementDbProperties.DbTablePrefix + "ModalityGroups", UserManagementDbProperties.DbSchema);
                    p.Property(m => m.PerformingPhysicianModalityGroupCalculationId).IsRequired(true);
                    // The nested rows link to their calculation through
                    // PerformingPhysicianModalityGroupCalculationId. No HasKey is set, so EF
                    // Core's owned-collection convention decides their key.
                    p.WithOwner().HasForeignKey(m => m.PerformingPhysicianModalityGroupCalculationId);
                    p.Property(m => m.ModalityGroupId).IsRequired(true);
                    p.Property(m => m.ModalityGroupName).IsRequired(true);
                }));
            }));
            // Same layout as the modality-group branch: a Services calculation table keyed by Id
            // and owned by the physician, with a nested "Services" table of service id and name
            // rows linked by PerformingPhysicianServiceCalculationId.
            b.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianServiceCalculationEntity>>>)(x => x.Services), (Action<OwnedNavigationBuilder<PerformingPhysicianEntity, PerformingPhysicianServiceCalculationEntity>>)(r =>
            {
                r.ToTable<PerformingPhysicianEntity, PerformingPhysicianServiceCalculationEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianServices", UserManagementDbProperties.DbSchema);

                r.Property(s => s.PerformingPhysicianId).IsRequired(true);
                r.WithOwner().HasForeignKey(s => s.PerformingPhysicianId);
                r.HasKey(s => s.Id);
                r.Property(s => s.CalculatedValue).IsRequired(true);
                r.Property(s => s.IsPercentage).IsRequired(true);
                r.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, IEnumerable<ServiceValueObject>>>)(s => s.Services), (Action<OwnedNavigationBuilder<PerformingPhysicianServiceCalculationEntity, ServiceValueObject>>)(p =>
                {
                    p.ToTable<PerformingPhysicianServiceCalculationEntity, ServiceValueObject>(UserManagementDbProperties.DbTablePrefix + "Services", UserManagementDbProperties.DbSchema);
                    p.Property(m => m.PerformingPhysicianServiceCalculationId).IsRequired(true);
                    // Ties each service row to the Id key of its calculation row, which is set in
                    // the block just above.
                    p.WithOwner().HasForeignKey(m => m.PerformingPhysicianServiceCalculationId);
                    p.Property(m => m.ServiceId).IsRequired(true);
                    p.Property(m => m.ServiceName).IsRequired(true);
                }));
            }));
        }));


        builder.Entity<PerformingPhysicianSearchClusterEntity>((Action<EntityTypeBuilder<PerformingPhysicianSearchClusterEntity>>)(b =>
        {
            b.ToTable<PerformingPhysicianSearchClusterEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianSearchClusterEntity", UserManagementDbProperties.DbSchema);
            b.HasOne(x => x.PerformingPhysician).WithMany(x => x.PerformingPhysicianSearchCluster).HasForeignKey(x => x.PerformingPhysicianId).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));


        builder.Entity<LocalUserEntity>((Action<EntityTypeBuilder<LocalUserEntity>>)(b =>
        {
            // The class is LocalUserEntity, but the table keeps the name "UserStorageEntity" after
            // the prefix.
            b.ToTable<LocalUserEntity>(UserManagementDbProperties.DbTablePrefix + "UserStorageEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));


        builder.Entity<PatientContactInfoEntity>((Action<EntityTypeBuilder<PatientContactInfoEntity>>)(b =>
        {
            b.ToTable<PatientContactInfoEntity>(UserManagementDbProperties.DbTablePrefix + "PatientContactInfoEntity", UserManagementDbProperties.DbSchema);
            b.HasOne(x => x.Patient).WithMany(x => x.PatientContactInfo).HasForeignKey(x => x.PatientId).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));

        builder.Entity<PatientEntity>((Action<EntityTypeBuilder<PatientEntity>>)(b =>
        {
            b.ToTable<PatientEntity>(UserManagementDbProperties.DbTablePrefix + "PatientEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
            // Both indexes are non-unique, since IsUnique is not called. They speed lookups by
            // PlatformUniqueId or HashedId, but the database does not reject duplicate values.
            b.HasIndex(x => x.PlatformUniqueId);
            b.HasIndex(x => x.HashedId);
            b.HasMany(x => x.PatientContactInfo).WithOne(x => x.Patient).HasForeignKey(x => x.PatientId).IsRequired(true);
            b.HasMany(x => x.PatientSearchCluster).WithOne(x => x.PatientEntity).HasForeignKey(x => x.PatientId).IsRequired(true);
            // These four owned values are stored as columns of the patient table rather than in
            // separate tables.
            b.OwnsOne(x => x.Nationality);
            b.OwnsOne(x => x.IdentityType);
            b.OwnsOne(x => x.Title);
            b.OwnsOne(x => x.Address);
        }));

        builder.Entity<PatientSearchClusterEntity>((Action<EntityTypeBuilder<PatientSearchClusterEntity>>)(b =>
        {
            b.ToTable<PatientSearchClusterEntity>(UserManagementDbProperties.DbTablePrefix + "PatientSearchClusterEntity", UserManagementDbProperties.DbSchema);
            // The patient navigation here is named PatientEntity, not Patient. It must match the
            // WithOne in the PatientEntity block for both ends to form one relationship.
            b.HasOne(x => x.PatientEntity).WithMany(x => x.PatientSearchCluster).HasForeignKey(x => x.PatientId).IsRequired(true);
            b.ConfigureByConventionExt();
            b.ConfigureByConvention();
        }));
    }
}
