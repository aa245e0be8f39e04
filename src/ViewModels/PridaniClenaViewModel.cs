/*
 * Form data holding a new member, the user being edited, the group list and a name for a new
 * group.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class PridaniClenaViewModel
    {
        public List<Druzina> Druziny { get; set; }
        public string NazevNoveDruziny { get; set; }
        public Uzivatel EditovanyUzivatel { get; set; }
        public Clen NovyClen { get; set; }
    }

}
