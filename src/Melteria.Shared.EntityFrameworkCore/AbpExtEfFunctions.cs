using System;
using System.Security.Cryptography;
using System.Text;

namespace Melteria.Shared.EntityFrameworkCore;

public static class AbpExtEfFunctions
{
    /// <summary>
    /// The create_hash SQL function that CreateHash maps to. EnsureCreated does not make functions:
    /// run this once after it.
    /// </summary>
    public const string CreateHashFunctionSql = @"
        CREATE OR REPLACE FUNCTION create_hash(input text) RETURNS text
        AS 'SELECT encode(sha256(convert_to(input, ''UTF8'')), ''hex'')'
        LANGUAGE sql IMMUTABLE STRICT";

    /// <summary>
    /// SHA-256 of the UTF-8 bytes, in lower-case hex; create_hash in a query.
    /// </summary>
    public static string CreateHash(string input)
    {
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
    }
}
