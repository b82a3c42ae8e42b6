/*
 * Defines the Entity Framework Core contract for user-management data: sets for referring
 * physicians, performing physicians and patients, each with its own contact-info and
 * search-cluster sets, plus local users. Implementers must also carry ABP's distributed event
 * inbox and outbox.
 */
using Melteria.UserManagement.PerformingPhysician;
using Melteria.UserManagement.Patient;
using Melteria.UserManagement.ReferringPhysician;
using Melteria.UserManagement.UserStorage;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.DistributedEvents;

namespace Melteria.UserManagement.EntityFrameworkCore
{
    /// <summary>
    /// ABP reads this attribute to resolve the connection string named UserManagement, rather than
    /// the default one, for contexts that implement this interface.
    /// </summary>
    [ConnectionStringName("UserManagement")]
    public interface IUserManagementDbContext : IEfCoreDbContext, IHasEventInbox, IHasEventOutbox
    {
        DbSet<ReferringPhysicianContactInfoEntity> ReferringPhysicianContactInfoEntity { get; }
        DbSet<ReferringPhysicianEntity> ReferringPhysicianEntity { get; }
        DbSet<ReferringPhysicianSearchClusterEntity> ReferringPhysicianSearchClusterEntity { get; }
        DbSet<PerformingPhysicianContactInfoEntity> PerformingPhysicianContactInfoEntity { get; }
        DbSet<PerformingPhysicianEntity> PerformingPhysicianEntity { get; }
        DbSet<PerformingPhysicianSearchClusterEntity> PerformingPhysicianSearchClusterEntity { get; }
        DbSet<LocalUserEntity> UserStorageEntity { get; }
        DbSet<PatientEntity> PatientEntity { get; }
        DbSet<PatientSearchClusterEntity> PatientSearchClusterEntity { get; }
        DbSet<PatientContactInfoEntity> PatientContactInfoEntity { get; }

    }
}
