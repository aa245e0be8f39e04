/*
 * View data for editing an event: the event, its allowed groups and sign-ups, and lists of groups
 * and members, plus a user.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class EditaceAkceViewModel
    {
        // propsání
        public Akce Akce { get; set; }
        public List<PovolenaDruzina> PovoleneDruziny { get; set; }
        public List<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen { get; set; }
        public List<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatel { get; set; }
        public List<Druzina> Druziny { get; set; }
        public Uzivatel Uzivatel { get; set; }
        public List<Clen> Clenove { get; set; }

        
        /// <summary>
        /// The group flags Fialky, Modrasci, Delfini and Chobotnice each have a Puvodni counterpart
        /// for the earlier state; all start false, so a flag that is not posted binds as unchecked.
        /// </summary>
        public bool Fialky { get; set; } = false;
        public bool Modrasci { get; set; } = false;
        public bool Delfini { get; set; } = false;
        public List<Druzina> PuvodniPovoleneDruziny { get; set; }
        public bool PuvodniChobotnice { get; set; } = false;
        public bool PuvodniFialky { get; set; } = false;
        public bool PuvodniModrasci { get; set; } = false;
        public bool PuvodniDelfini { get; set; } = false;
        public bool Chobotnice { get; set; } = false;
    }
    
}
