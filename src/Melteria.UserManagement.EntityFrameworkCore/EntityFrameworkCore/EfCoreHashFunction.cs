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
        private readonly UserManagementDbContext _dbContextProvider;

        public EfCoreHashFunction(UserManagementDbContext dbContextProvider)
        {
            _dbContextProvider = dbContextProvider;
        }

        public string CreateHash(string input)
        {
            var dbContext = _dbContextProvider;
            var hash = dbContext.Database
                .SqlQuery<string>($"SELECT create_hash({input}) as \"Value\"")
                .First();

            return hash;
        }

        public Expression<Func<string, string>> GetHashExpression()
        {
            return input => AbpExtEfFunctions.CreateHash(input);
        }
    }
}
