/*
 * View data for a user list, with a heading and search inputs for first and last name.
 */
using ObviLor.Models;
using System.Collections.Generic;

namespace ObviLor.ViewModels
{
    public class UzivateleViewModel
    {
        public string Nadpis { get; set; }
        public List<Uzivatel> Uzivatele { get; set; }
        public string JmenoKHledani { get; set; }
        public string PrijmeniKHledani { get; set; }
    }
    
}
