/*
 * Application role with an int key and a name.
 */
namespace ObviLor.Models
{
    public class Role
    {
        public int RoleId { get; set; }
        public string Nazev { get; set; }
    }
}
