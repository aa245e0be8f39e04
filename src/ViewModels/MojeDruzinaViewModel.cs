using ObviLor.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ObviLor.ViewModels
{
    /// <summary>
    /// MaDruzinu tells whether a group is shown; when it is false the Druzina fields may not be
    /// filled.
    /// </summary>
    public class MojeDruzinaViewModel
    {
        public bool MaDruzinu { get; set; }
        public Druzina Druzina { get; set; }
        public Uzivatel VedouciDruziny { get; set; }
        public List<Uzivatel> UzivateleVDruzine { get; set; }
        public Clen Clen { get; set;}
        public List<Clen> ClenoveVDruzine { get; set; }
        public List<Akce> AkceDruziny { get; set; }

        //tady jsou hodnoty, které se předají z textboxu v zobrazení jako je "Moje druzina"
        [Required(ErrorMessage = "Email musí mít text")]
        [StringLength(1000)]
        public string TextEmailu { get; set; }
    }
}
