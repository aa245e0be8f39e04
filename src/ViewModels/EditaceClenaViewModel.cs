/*
 * Form data for editing a member, with the group list, a name for a new group and the previous
 * group's id.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class EditaceClenaViewModel
    {
        public Clen Clen { get; set; }
        public List<Druzina> Druziny { get; set; }
        public string NazevNoveDruziny { get; set; }
        public int? IdStareDruziny { get; set; }
    }
    
}
