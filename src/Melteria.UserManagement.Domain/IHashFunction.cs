/*
 * Hashes text in memory, or as an expression that a LINQ query can translate.
 */
using System;
using System.Linq.Expressions;

namespace Melteria.UserManagement;

public interface IHashFunction
{
    string CreateHash(string input);

    Expression<Func<string, string>> GetHashExpression();
}
