/*
 * Read-only contract for Role records, looked up by int id; AktualityController matches a user's
 * RoleId in VsechnyRole and compares the Nazev text.
 */
using System.Collections.Generic;

namespace ObviLor.Models.Repositare
{
    public interface IRoleRepository
    {
        IEnumerable<Role> VsechnyRole();
        Role RolePodleId(int roleId);
    }
}
