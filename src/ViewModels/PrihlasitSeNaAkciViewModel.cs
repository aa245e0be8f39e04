/*
 * View data for signing up to an event: the event and its allowed groups, the user and their
 * members, the members to sign up, the existing member and user sign-ups, and one member to sign
 * off.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class PrihlasitSeNaAkciViewModel
    {
        // pro "zobrazit detail"
        public Akce Akce { get; set; }
        public List<PovolenaDruzina> PovoleneDruzinyNaAkci { get; set; }
        public List<Clen> ClenoveUzivatele { get; set; }

        public Uzivatel Uzivatel { get; set; }
        public List<Clen> ClenoveKPrihlaseni { get; set; }
        public List<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen { get; set; }
        public List<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatel { get; set; }
        public Clen ClenKOdhlaseni { get; set; }
    }
}
