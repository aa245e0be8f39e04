/*
 * Form data that pairs a member and a user with the group list and a name for a new group.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class PridaniDruzinyClenoviViewModel
    {
        public Clen Clen { get; set; }
        public Uzivatel Uzivatel { get; set; }
        public List<Druzina> Druziny { get; set; }
        public string NazevNoveDruziny { get; set; }
    }

}
