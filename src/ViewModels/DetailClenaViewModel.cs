/*
 * View data for a member's detail page: the member, a user, groups, events and member sign-up
 * records.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class DetailClenaViewModel
    {
        public Uzivatel Uzivatel { get; set; }
        public Clen Clen { get; set; }
        public List<Druzina> Druziny { get; set; }
        public List<Akce> Akce { get; set; }
        public List<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen { get; set; }
    }
    
}
