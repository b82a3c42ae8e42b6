/*
 * Defines the Entity Framework Core context for the user-management database. It exposes sets for
 * referring and performing physicians, local users, patients with their contact info and search
 * clusters, and inbox and outbox event records. Model building places module-specific mappings
 * around ABP's base configuration.
 */
using Melteria.UserManagement.Patient;
using Melteria.UserManagement.PerformingPhysician;
using Melteria.UserManagement.ReferringPhysician;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore.DistributedEvents;
using Melteria.UserManagement.UserStorage;
namespace Melteria.UserManagement.EntityFrameworkCore;

/// <summary>
/// ABP resolves the connection string for this context by this name.
/// </summary>
[ConnectionStringName("UserManagement")]
public class UserManagementDbContext : AbpDbContext<UserManagementDbContext>, IUserManagementDbContext, IHasEventInbox, IHasEventOutbox
{

    #region Referring Physician Domain Entities

    public DbSet<ReferringPhysicianContactInfoEntity> ReferringPhysicianContactInfoEntity { get; set; }
    public DbSet<ReferringPhysicianEntity> ReferringPhysicianEntity { get; set; }
    public DbSet<ReferringPhysicianSearchClusterEntity> ReferringPhysicianSearchClusterEntity { get; set; }
    #endregion

    #region Performing Physician Domain Entities

    public DbSet<PerformingPhysicianContactInfoEntity> PerformingPhysicianContactInfoEntity { get; set; }
    public DbSet<PerformingPhysicianEntity> PerformingPhysicianEntity { get; set; }
    public DbSet<PerformingPhysicianSearchClusterEntity> PerformingPhysicianSearchClusterEntity { get; set; }
    #endregion

    #region UserStorage Domain Entities

    /// <summary>
    /// The property is named UserStorageEntity while its element type is LocalUserEntity, and
    /// queries must use the property name.
    /// </summary>
    public DbSet<LocalUserEntity> UserStorageEntity { get; set; }

    #endregion

    #region Patient Domain Entities
    public DbSet<PatientEntity> PatientEntity { get; set; }
    public DbSet<PatientSearchClusterEntity> PatientSearchClusterEntity { get; set; }
    public DbSet<PatientContactInfoEntity> PatientContactInfoEntity { get; set; }

    #endregion

    #region Distributed Events Entities
    /// <summary>
    /// These two sets back IHasEventInbox and IHasEventOutbox, giving ABP's distributed event bus
    /// tables for received events and pending outgoing events.
    /// </summary>
    public DbSet<IncomingEventRecord> IncomingEvents { get; set; }
    public DbSet<OutgoingEventRecord> OutgoingEvents { get; set; }
    #endregion

    public UserManagementDbContext(DbContextOptions<UserManagementDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // Owned-type configuration runs before ABP's base model setup, and the module mappings and
        // event tables run after it, so reordering these calls changes which configuration is
        // applied first.
        builder.ConfigureUserManagementOwnedTypes();

        base.OnModelCreating(builder);

        builder.ConfigureUserManagement();

        builder.ConfigureEventInbox();
        builder.ConfigureEventOutbox();
    }
}
