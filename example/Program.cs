// The host's part: loads UserManagementEntityFrameworkCoreModule on PostgreSQL and runs one job.
//   count [filters-json] | stream [filters-json] [batch-size] | hash <text>
using System;
using System.Linq;
using System.Text.Json;
using Melteria.Shared.EntityFrameworkCore;
using Melteria.UserManagement;
using Melteria.UserManagement.EntityFrameworkCore;
using Melteria.UserManagement.Patient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

var services = new ServiceCollection();
services.AddApplication<UserManagementEntityFrameworkCoreModule>();
services.ConfigureDbContext<UserManagementDbContext>(options =>
    options.UseNpgsql(Environment.GetEnvironmentVariable("ConnectionStrings__UserManagement")));
using var provider = services.BuildServiceProvider();

// EnsureCreated returns true only when it has just built the schema, so create_hash is installed
// right after; on a database that already exists this block adds nothing.
using (var dbContext = provider.GetRequiredService<UserManagementDbContext>())
{
    if (dbContext.Database.EnsureCreated())
    {
        dbContext.Database.ExecuteSqlRaw(AbpExtEfFunctions.CreateHashFunctionSql);
    }
}

var command = args.Length > 0 ? args[0] : null;
// With no text after it, as in args ["hash"], this test fails and the check below prints the usage
// and returns 1.
if (command == "hash" && args.Length > 1)
{
    var hashFunction = provider.GetRequiredService<IHashFunction>();
    Console.WriteLine(hashFunction.CreateHash(args[1]));

    using var dbContext = provider.GetRequiredService<UserManagementDbContext>();
    // The interpolated text is sent as a parameter. EF Core needs a scalar query's column to be
    // named Value so that the hash expression can be composed over it. This prints the database's
    // hash for comparison with the in-process line above.
    Console.WriteLine(dbContext.Database.SqlQuery<string>($"SELECT {args[1]} AS \"Value\"")
        .Select(hashFunction.GetHashExpression())
        .First());
    return 0;
}

if (command != "count" && command != "stream")
{
    Console.Error.WriteLine("usage: count [filters-json] | stream [filters-json] [batch-size] | hash <text>");
    return 1;
}

// Property names match case-sensitively by default, e.g. {"IsVip":true}. Without this argument
// every filter stays null.
var filters = args.Length > 1 ? JsonSerializer.Deserialize<PatientStreamingFilters>(args[1]) : new PatientStreamingFilters();
var streamingService = provider.GetRequiredService<IPatientStreamingService>();
if (command == "count")
{
    Console.WriteLine(await streamingService.GetEstimatedCountAsync(filters));
    return 0;
}

// Third argument, e.g. stream {} 500. int.Parse throws on text that is not a number.
var batchSize = args.Length > 2 ? int.Parse(args[2]) : 1_000;
await foreach (var patient in streamingService.StreamPatientsAsync(filters, batchSize))
{
    Console.WriteLine(JsonSerializer.Serialize(patient));
}
return 0;
