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
    public static void ConfigureUserManagementOwnedTypes(
      this ModelBuilder builder)
    {
        Check.NotNull(builder, "builder");
        builder.Owned<PerformingPhysicianModalityGroupCalculationEntity>();
        builder.Owned<ModalityGroupValueObject>();
        builder.Owned<PerformingPhysicianServiceCalculationEntity>();
        builder.Owned<ServiceValueObject>();
    }

    public static void ConfigureUserManagement(
       this ModelBuilder builder)
    {
        Check.NotNull(builder, "builder");
        builder.AddCodeSequence();
        builder.CreateHashFunction();

        builder.Entity<ReferringPhysicianContactInfoEntity>((Action<EntityTypeBuilder<ReferringPhysicianContactInfoEntity>>)(b =>
        {
            b.ToTable<ReferringPhysicianContactInfoEntity>(UserManagementDbProperties.DbTablePrefix + "ReferringPhysicianContactInfoEntity", UserManagementDbProperties.DbSchema);
            b.HasOne<ReferringPhysicianEntity>((System.Linq.Expressions.Expression<Func<ReferringPhysicianContactInfoEntity, ReferringPhysicianEntity>>)(x => x.ReferringPhysician)).WithMany((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, IEnumerable<ReferringPhysicianContactInfoEntity>>>)(x => x.ReferringPhysicianContactInfo)).HasForeignKey((System.Linq.Expressions.Expression<Func<ReferringPhysicianContactInfoEntity, object>>)(x => x.ReferringPhysicianId)).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));

        builder.Entity<ReferringPhysicianEntity>((Action<EntityTypeBuilder<ReferringPhysicianEntity>>)(b =>
        {
            b.ToTable<ReferringPhysicianEntity>(UserManagementDbProperties.DbTablePrefix + "ReferringPhysicianEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
            b.OwnsOne<gardenor.lims.adminpanel.Doctor.ReferringPhysicianAddressValueObject>((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, gardenor.lims.adminpanel.Doctor.ReferringPhysicianAddressValueObject>>)(x => x.Address));
            b.OwnsOne<ReferringPhysicianCoveragePlanValueObject>((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, ReferringPhysicianCoveragePlanValueObject>>)(x => x.CoveragePlan));
            b.OwnsOne<ReferringPhysicianResponsibleSalesValueObject>((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, ReferringPhysicianResponsibleSalesValueObject>>)(x => x.ResponsibleSales));
            b.HasMany<ReferringPhysicianContactInfoEntity>((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, IEnumerable<ReferringPhysicianContactInfoEntity>>>)(x => x.ReferringPhysicianContactInfo)).WithOne((System.Linq.Expressions.Expression<Func<ReferringPhysicianContactInfoEntity, ReferringPhysicianEntity>>)(x => x.ReferringPhysician)).HasForeignKey((System.Linq.Expressions.Expression<Func<ReferringPhysicianContactInfoEntity, object>>)(x => x.ReferringPhysicianId)).IsRequired(true);
            b.HasMany<ReferringPhysicianSearchClusterEntity>((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, IEnumerable<ReferringPhysicianSearchClusterEntity>>>)(x => x.ReferringPhysicianSearchCluster)).WithOne((System.Linq.Expressions.Expression<Func<ReferringPhysicianSearchClusterEntity, ReferringPhysicianEntity>>)(x => x.ReferringPhysician)).HasForeignKey((System.Linq.Expressions.Expression<Func<ReferringPhysicianSearchClusterEntity, object>>)(x => x.ReferringPhysicianId)).IsRequired(true);
        }));

        builder.Entity<ReferringPhysicianSearchClusterEntity>((Action<EntityTypeBuilder<ReferringPhysicianSearchClusterEntity>>)(b =>
        {
            b.ToTable<ReferringPhysicianSearchClusterEntity>(UserManagementDbProperties.DbTablePrefix + "ReferringPhysicianSearchClusterEntity", UserManagementDbProperties.DbSchema);
            b.HasOne<ReferringPhysicianEntity>((System.Linq.Expressions.Expression<Func<ReferringPhysicianSearchClusterEntity, ReferringPhysicianEntity>>)(x => x.ReferringPhysician)).WithMany((System.Linq.Expressions.Expression<Func<ReferringPhysicianEntity, IEnumerable<ReferringPhysicianSearchClusterEntity>>>)(x => x.ReferringPhysicianSearchCluster)).HasForeignKey((System.Linq.Expressions.Expression<Func<ReferringPhysicianSearchClusterEntity, object>>)(x => x.ReferringPhysicianId)).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));



        builder.Entity<PerformingPhysicianContactInfoEntity>((Action<EntityTypeBuilder<PerformingPhysicianContactInfoEntity>>)(b =>
        {
            b.ToTable<PerformingPhysicianContactInfoEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianContactInfoEntity", UserManagementDbProperties.DbSchema);
            b.HasOne<PerformingPhysicianEntity>((System.Linq.Expressions.Expression<Func<PerformingPhysicianContactInfoEntity, PerformingPhysicianEntity>>)(x => x.PerformingPhysician)).WithMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianContactInfoEntity>>>)(x => x.PerformingPhysicianContactInfo)).HasForeignKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianContactInfoEntity, object>>)(x => x.PerformingPhysicianId)).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));

        builder.Entity<PerformingPhysicianEntity>((Action<EntityTypeBuilder<PerformingPhysicianEntity>>)(b =>
        {
            b.ToTable<PerformingPhysicianEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
            b.HasMany<PerformingPhysicianContactInfoEntity>((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianContactInfoEntity>>>)(x => x.PerformingPhysicianContactInfo)).WithOne((System.Linq.Expressions.Expression<Func<PerformingPhysicianContactInfoEntity, PerformingPhysicianEntity>>)(x => x.PerformingPhysician)).HasForeignKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianContactInfoEntity, object>>)(x => x.PerformingPhysicianId)).IsRequired(true);
            b.HasMany<PerformingPhysicianSearchClusterEntity>((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianSearchClusterEntity>>>)(x => x.PerformingPhysicianSearchCluster)).WithOne((System.Linq.Expressions.Expression<Func<PerformingPhysicianSearchClusterEntity, PerformingPhysicianEntity>>)(x => x.PerformingPhysician)).HasForeignKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianSearchClusterEntity, object>>)(x => x.PerformingPhysicianId)).IsRequired(true);
            b.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianModalityGroupCalculationEntity>>>)(x => x.ModalityGroups), (Action<OwnedNavigationBuilder<PerformingPhysicianEntity, PerformingPhysicianModalityGroupCalculationEntity>>)(mg =>
            {
                mg.ToTable<PerformingPhysicianEntity, PerformingPhysicianModalityGroupCalculationEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianModalityGroups", UserManagementDbProperties.DbSchema);

                mg.Property<Guid>((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, Guid>>)(s => s.PerformingPhysicianId)).IsRequired(true);
                mg.WithOwner().HasForeignKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, object>>)(s => s.PerformingPhysicianId));
                mg.Property<decimal>((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, decimal>>)(s => s.CalculatedValue)).IsRequired(true);
                mg.HasKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, object>>)(s => s.Id));
                mg.Property<bool>((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, bool>>)(s => s.IsPercentage)).IsRequired(true);
                mg.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianModalityGroupCalculationEntity, IEnumerable<ModalityGroupValueObject>>>)(d => d.ModalityGroups), (Action<OwnedNavigationBuilder<PerformingPhysicianModalityGroupCalculationEntity, ModalityGroupValueObject>>)(p =>
                {
                    p.ToTable<PerformingPhysicianModalityGroupCalculationEntity, ModalityGroupValueObject>(UserManagementDbProperties.DbTablePrefix + "ModalityGroups", UserManagementDbProperties.DbSchema);
                    p.Property<long>((System.Linq.Expressions.Expression<Func<ModalityGroupValueObject, long>>)(m => m.PerformingPhysicianModalityGroupCalculationId)).IsRequired(true);
                    p.WithOwner().HasForeignKey((System.Linq.Expressions.Expression<Func<ModalityGroupValueObject, object>>)(m => m.PerformingPhysicianModalityGroupCalculationId));
                    p.Property<Guid>((System.Linq.Expressions.Expression<Func<ModalityGroupValueObject, Guid>>)(m => m.ModalityGroupId)).IsRequired(true);
                    p.Property<string>((System.Linq.Expressions.Expression<Func<ModalityGroupValueObject, string>>)(m => m.ModalityGroupName)).IsRequired(true);
                }));
            }));
            b.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianServiceCalculationEntity>>>)(x => x.Services), (Action<OwnedNavigationBuilder<PerformingPhysicianEntity, PerformingPhysicianServiceCalculationEntity>>)(r =>
            {
                r.ToTable<PerformingPhysicianEntity, PerformingPhysicianServiceCalculationEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianServices", UserManagementDbProperties.DbSchema);

                r.Property<Guid>((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, Guid>>)(s => s.PerformingPhysicianId)).IsRequired(true);
                r.WithOwner().HasForeignKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, object>>)(s => s.PerformingPhysicianId));
                r.HasKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, object>>)(s => s.Id));
                r.Property<decimal>((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, decimal>>)(s => s.CalculatedValue)).IsRequired(true);
                r.Property<bool>((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, bool>>)(s => s.IsPercentage)).IsRequired(true);
                r.OwnsMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianServiceCalculationEntity, IEnumerable<ServiceValueObject>>>)(s => s.Services), (Action<OwnedNavigationBuilder<PerformingPhysicianServiceCalculationEntity, ServiceValueObject>>)(p =>
                {
                    p.ToTable<PerformingPhysicianServiceCalculationEntity, ServiceValueObject>(UserManagementDbProperties.DbTablePrefix + "Services", UserManagementDbProperties.DbSchema);
                    p.Property<long>((System.Linq.Expressions.Expression<Func<ServiceValueObject, long>>)(m => m.PerformingPhysicianServiceCalculationId)).IsRequired(true);
                    p.WithOwner().HasForeignKey((System.Linq.Expressions.Expression<Func<ServiceValueObject, object>>)(m => m.PerformingPhysicianServiceCalculationId));
                    p.Property<Guid>((System.Linq.Expressions.Expression<Func<ServiceValueObject, Guid>>)(m => m.ServiceId)).IsRequired(true);
                    p.Property<string>((System.Linq.Expressions.Expression<Func<ServiceValueObject, string>>)(m => m.ServiceName)).IsRequired(true);
                }));
            }));
        }));


        builder.Entity<PerformingPhysicianSearchClusterEntity>((Action<EntityTypeBuilder<PerformingPhysicianSearchClusterEntity>>)(b =>
        {
            b.ToTable<PerformingPhysicianSearchClusterEntity>(UserManagementDbProperties.DbTablePrefix + "PerformingPhysicianSearchClusterEntity", UserManagementDbProperties.DbSchema);
            b.HasOne<PerformingPhysicianEntity>((System.Linq.Expressions.Expression<Func<PerformingPhysicianSearchClusterEntity, PerformingPhysicianEntity>>)(x => x.PerformingPhysician)).WithMany((System.Linq.Expressions.Expression<Func<PerformingPhysicianEntity, IEnumerable<PerformingPhysicianSearchClusterEntity>>>)(x => x.PerformingPhysicianSearchCluster)).HasForeignKey((System.Linq.Expressions.Expression<Func<PerformingPhysicianSearchClusterEntity, object>>)(x => x.PerformingPhysicianId)).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));


        builder.Entity<LocalUserEntity>((Action<EntityTypeBuilder<LocalUserEntity>>)(b =>
        {
            b.ToTable<LocalUserEntity>(UserManagementDbProperties.DbTablePrefix + "UserStorageEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));


        builder.Entity<PatientContactInfoEntity>((Action<EntityTypeBuilder<PatientContactInfoEntity>>)(b =>
        {
            b.ToTable<PatientContactInfoEntity>(UserManagementDbProperties.DbTablePrefix + "PatientContactInfoEntity", UserManagementDbProperties.DbSchema);
            b.HasOne<PatientEntity>((System.Linq.Expressions.Expression<Func<PatientContactInfoEntity, PatientEntity>>)(x => x.Patient)).WithMany((System.Linq.Expressions.Expression<Func<PatientEntity, IEnumerable<PatientContactInfoEntity>>>)(x => x.PatientContactInfo)).HasForeignKey((System.Linq.Expressions.Expression<Func<PatientContactInfoEntity, object>>)(x => x.PatientId)).IsRequired(true);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
        }));

        builder.Entity<PatientEntity>((Action<EntityTypeBuilder<PatientEntity>>)(b =>
        {
            b.ToTable<PatientEntity>(UserManagementDbProperties.DbTablePrefix + "PatientEntity", UserManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
            b.ConfigureByConventionExt();
            b.HasIndex((System.Linq.Expressions.Expression<Func<PatientEntity, object>>)(x => x.PlatformUniqueId));
            b.HasIndex((System.Linq.Expressions.Expression<Func<PatientEntity, object>>)(x => x.HashedId));
            b.HasMany<PatientContactInfoEntity>((System.Linq.Expressions.Expression<Func<PatientEntity, IEnumerable<PatientContactInfoEntity>>>)(x => x.PatientContactInfo)).WithOne((System.Linq.Expressions.Expression<Func<PatientContactInfoEntity, PatientEntity>>)(x => x.Patient)).HasForeignKey((System.Linq.Expressions.Expression<Func<PatientContactInfoEntity, object>>)(x => x.PatientId)).IsRequired(true);
            b.HasMany<PatientSearchClusterEntity>((System.Linq.Expressions.Expression<Func<PatientEntity, IEnumerable<PatientSearchClusterEntity>>>)(x => x.PatientSearchCluster)).WithOne((System.Linq.Expressions.Expression<Func<PatientSearchClusterEntity, PatientEntity>>)(x => x.PatientEntity)).HasForeignKey((System.Linq.Expressions.Expression<Func<PatientSearchClusterEntity, object>>)(x => x.PatientId)).IsRequired(true);
            b.OwnsOne<PatientNationalityValueObject>((System.Linq.Expressions.Expression<Func<PatientEntity, PatientNationalityValueObject>>)(x => x.Nationality));
            b.OwnsOne<PatientIdentityTypeValueObject>((System.Linq.Expressions.Expression<Func<PatientEntity, PatientIdentityTypeValueObject>>)(x => x.IdentityType));
            b.OwnsOne<PatientTitleValueObject>((System.Linq.Expressions.Expression<Func<PatientEntity, PatientTitleValueObject>>)(x => x.Title));
            b.OwnsOne<PatientAddressValueObject>((System.Linq.Expressions.Expression<Func<PatientEntity, PatientAddressValueObject>>)(x => x.Address));
        }));

        builder.Entity<PatientSearchClusterEntity>((Action<EntityTypeBuilder<PatientSearchClusterEntity>>)(b =>
        {
            b.ToTable<PatientSearchClusterEntity>(UserManagementDbProperties.DbTablePrefix + "PatientSearchClusterEntity", UserManagementDbProperties.DbSchema);
            b.HasOne<PatientEntity>((System.Linq.Expressions.Expression<Func<PatientSearchClusterEntity, PatientEntity>>)(x => x.PatientEntity)).WithMany((System.Linq.Expressions.Expression<Func<PatientEntity, IEnumerable<PatientSearchClusterEntity>>>)(x => x.PatientSearchCluster)).HasForeignKey((System.Linq.Expressions.Expression<Func<PatientSearchClusterEntity, object>>)(x => x.PatientId)).IsRequired(true);
            b.ConfigureByConventionExt();
            b.ConfigureByConvention();
        }));
    }
}
