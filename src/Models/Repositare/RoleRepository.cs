/*
 * Read-only access to Role rows, by int id or as a full list.
 */
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;

namespace ObviLor.Models.Repositare
{
    public class RoleRepository : IRoleRepository
    {
        private readonly ZalberelDbContext dbContext;

        public RoleRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public Role RolePodleId(int roleId) => dbContext.Role.FirstOrDefault(r => r.RoleId == roleId);

        public IEnumerable<Role> VsechnyRole() => dbContext.Role.ToList();
    }
}
