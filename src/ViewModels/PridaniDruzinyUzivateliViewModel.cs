/*
 * Form data for a user's group: the group list, a name for a new group and the nullable id of the
 * previous group.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class PridaniDruzinyUzivateliViewModel
    {
        public List<Druzina> Druziny { get; set; }
        public Uzivatel Uzivatel { get; set; }
        public string NazevNoveDruziny { get; set; }
        public int? IdStareDruziny { get; set; }
    }

}
