/*
 * Computes hashes with a database function named create_hash. It can hash one string immediately,
 * or return an expression that LINQ queries can embed.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Melteria.UserManagement.EntityFrameworkCore;
using Melteria.Shared.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;

namespace Melteria.UserManagement
{
    public class EfCoreHashFunction : IHashFunction, ITransientDependency
    {
        private readonly UserManagementDbContext _dbContext;

        public EfCoreHashFunction(UserManagementDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public string CreateHash(string input)
        {
            // The interpolated input is sent as a SQL parameter. The column is aliased Value
            // because EF Core reads scalar SqlQuery results from a column of that name.
            return _dbContext.Database
                .SqlQuery<string>($"SELECT create_hash({input}) as \"Value\"")
                .First();
        }

        public Expression<Func<string, string>> GetHashExpression()
        {
            return input => AbpExtEfFunctions.CreateHash(input);
        }
    }
}
