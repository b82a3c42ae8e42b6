/*
 * Checks that the resolved IHashFunction gives the same lower-case SHA-256 hex that .NET computes,
 * both by a direct call and inside a query where GetHashExpression must become create_hash.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Melteria.UserManagement.EntityFrameworkCore;

public class EfCoreHashFunctionTests : UserManagementTestBase
{
    /// <summary>
    /// Mixes Latin, Arabic and punctuation, so both sides must agree on the UTF-8 bytes.
    /// </summary>
    private const string Input = "Mona Adel, مريضة";

    /// <summary>
    /// Computed in .NET the same way AbpExtEfFunctions.CreateHash does.
    /// </summary>
    private static readonly string Sha256Hex = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(Input)));

    private IHashFunction HashFunction => Provider.GetRequiredService<IHashFunction>();

    [Fact]
    public void CreateHash_gives_the_sha256_hex_from_the_database_each_time()
    {
        var hashFunction = HashFunction;

        Assert.Equal(Sha256Hex, hashFunction.CreateHash(Input));
        Assert.Equal(Sha256Hex, hashFunction.CreateHash(Input));
    }

    [Fact]
    public void GetHashExpression_is_translated_to_create_hash_in_a_query()
    {
        using var dbContext = NewDbContext();
        // SqlQuery on a scalar type needs its column named Value; the interpolated Input goes in
        // as a parameter.
        var query = dbContext.Database.SqlQuery<string>($"SELECT {Input} AS \"Value\"").Select(HashFunction.GetHashExpression());

        // The SQL text proves the hash runs in the database, not on the client.
        Assert.Contains("create_hash", query.ToQueryString());
        Assert.Equal(Sha256Hex, query.Single());
    }
}
