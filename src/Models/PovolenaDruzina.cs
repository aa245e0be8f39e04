/*
 * Join entity linking an Akce to one Druzina allowed on it; each ForeignKey attribute names the
 * navigation its key column fills.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class PovolenaDruzina
    {
        public Guid PovolenaDruzinaId { get; set; }

        [ForeignKey("Druzina")]
        public int DruzinaId { get; set; }
        public Druzina Druzina { get; set; }

        [ForeignKey("Akce")]
        public Guid AkceId { get; set; }
        public Akce Akce { get; set; }


    }
}
