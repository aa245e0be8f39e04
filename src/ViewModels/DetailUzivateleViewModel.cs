/*
 * View data for a user's detail page: the user, a list of members and a list of groups.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class DetailUzivateleViewModel
    {
        public List<Clen> Clenove { get; set; }
        public Uzivatel Uzivatel { get; set; }
        public List<Druzina> Druziny { get; set; }
    }
    
}
