/*
 * View data for the archive: archived events, archived sign-ups and archived members, plus one
 * selected event.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class AkceArchivViewModel
    {
        public List<Akce> ArchivAkci { get; set; }
        public List<PrihlaseniArchiv> ArchivniPrihlasen { get; set; }
        public List<ClenArchiv> ArchivClenu { get; set; }

        public Akce Akce { get; set; }
    }
   
}
