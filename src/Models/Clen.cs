/*
 * Entity for a member with a first and last name of up to 25 characters each, the managing user, a
 * signed-up flag and an optional group.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class Clen
    {
        public Guid ClenId { get; set; }

        [Required(ErrorMessage = "Člen musí mít jméno")]
        [StringLength(25, ErrorMessage = "Jméno může být dlouhé maximálně {1} znaků.")]
        public string KrestniJmeno { get; set; }

        [Required(ErrorMessage = "Člen musí mít příjmení")]
        [StringLength(25, ErrorMessage = "Příjmení může být dlouhé maximálně {1} znaků.")]
        public string Prijmeni { get; set; }

        //správce daného člena
        [ForeignKey("Uzivatel")]
        public Guid SpravceId { get; set; }

        public Uzivatel Uzivatel { get; set; }

        public bool Prihlasen { get; set; }=false;

        /// <summary>
        /// The key is a nullable int, so a member may have no group; it matches Druzina's int id.
        /// </summary>
        [ForeignKey("Druzina")]
        public int? DruzinaId { get; set; }
        public Druzina Druzina { get; set; }
    }
}
