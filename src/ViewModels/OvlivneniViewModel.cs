/*
 * View data with three lists: OvlivneniClenove holds members, while OvlivneniUzivatele and
 * Uzivatele hold users.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class OvlivneniViewModel
    {
        public List<Clen> OvlivneniClenove { get; set; }
        public List<Uzivatel> OvlivneniUzivatele { get; set; }
        public List<Uzivatel> Uzivatele { get; set; }
    }
    
}
