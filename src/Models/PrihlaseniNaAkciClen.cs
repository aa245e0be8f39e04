/*
 * Registration of one Clen for one Akce, stored as a row with its own Guid key plus Guid keys to
 * both sides.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class PrihlaseniNaAkciClen
    {
        public Guid PrihlaseniNaAkciClenId { get; set; }

        [ForeignKey("Akce")]
        public Guid AkceId { get; set; }
        public Akce Akce { get; set; }

        [ForeignKey("Clen")]
        public Guid ClenId { get; set; }
        public Clen Clen { get; set; }


    }
}
