/*
 * Builds a service provider per test with AddApplication on the EF Core module, points the
 * DbContext at a fresh PostgreSQL database, creates the schema and create_hash, and drops the
 * database in Dispose. Tests get contexts from NewDbContext and insert with Save, each through its
 * own short-lived context.
 */
using System;
using Melteria.Shared.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace Melteria.UserManagement.EntityFrameworkCore;

/// <summary>
/// Each test gets the module as the start wires it, on a fresh database of the PostgreSQL
/// that ConnectionStrings__UserManagement points at.
/// </summary>
public abstract class UserManagementTestBase : IDisposable
{
    protected ServiceProvider Provider { get; }

    protected UserManagementTestBase()
    {
        // The "N" format gives 32 hex digits with no dashes, a plain database name unique to each
        // test instance; the server and credentials come from the environment variable.
        var connectionString = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("ConnectionStrings__UserManagement"))
        {
            Database = "usermanagement_test_" + Guid.NewGuid().ToString("N")
        }.ConnectionString;

        var services = new ServiceCollection();
        services.AddApplication<UserManagementEntityFrameworkCoreModule>();
        services.ConfigureDbContext<UserManagementDbContext>(options => options.UseNpgsql(connectionString));
        Provider = services.BuildServiceProvider();

        using var dbContext = NewDbContext();
        dbContext.Database.EnsureCreated();
        dbContext.Database.ExecuteSqlRaw(AbpExtEfFunctions.CreateHashFunctionSql);
    }

    protected UserManagementDbContext NewDbContext()
    {
        // Callers dispose the context they get, as Save and Dispose do.
        return Provider.GetRequiredService<UserManagementDbContext>();
    }

    protected void Save(params object[] entities)
    {
        using var dbContext = NewDbContext();
        dbContext.AddRange(entities);
        dbContext.SaveChanges();
    }

    public void Dispose()
    {
        using (var dbContext = NewDbContext())
        {
            // The database is dropped before the provider is disposed, since the context comes
            // from the provider.
            dbContext.Database.EnsureDeleted();
        }

        Provider.Dispose();
    }
}
