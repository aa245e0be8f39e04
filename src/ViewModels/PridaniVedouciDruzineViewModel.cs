/*
 * Form data for assigning leaders to the four named groups Modrasci, Fialky, Chobotnice and
 * Delfini, with lists of candidate leaders and of all groups.
 */
using ObviLor.Models;
using System;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class PridaniVedouciDruzineViewModel
    {
        public List<Uzivatel> SeznamVedoucich { get; set; }
        public Druzina Modrasci { get; set; }
        public Druzina Fialky { get; set; }
        public Druzina Chobotnice { get; set; }
        public Druzina Delfini { get; set; }
        public List<Druzina> SeznamDruzin { get; set; }

        /// <summary>
        /// There is one chosen leader id per named group, and each is a non-nullable Guid.
        /// </summary>
        public Guid NovyVedouciModrasci { get; set; }
        public Guid NovyVedouciFialky { get; set; }
        public Guid NovyVedouciDelfini { get; set; }
        public Guid NovyVedouciChobotnice { get; set; }
    }

}
