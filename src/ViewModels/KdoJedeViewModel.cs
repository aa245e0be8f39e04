/*
 * View data on who takes part in an event: its member and user sign-up records, the allowed
 * groups, and the members and users listed as going.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class KdoJedeViewModel
    {
        public Akce Akce { get; set; }
        public List<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen { get; set; }
        public List<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatel { get; set; }
        public List<PovolenaDruzina> PovoleneDruzinyNaAkci { get; set; }
        public List<Clen> ClenoveCoJedou { get; set; }
        public List<Uzivatel> UzivateleCoJedou { get; set; }
    }
}
