/*
 * View data for an event list, with search inputs for name, month and year, all held as text.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class AkceViewModel
    {
        public List<Akce> Akce { get; set; }
        public string NazevAkceHledani { get; set; }
        public string MesicKHledani { get; set; }
        public string RokKHledani { get; set; }
    }
    
}
