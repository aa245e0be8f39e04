/*
 * Registration of one Uzivatel for one Akce; UzivatelId is a Guid because Uzivatel uses Guid
 * identity keys.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class PrihlaseniNaAkciUzivatel
    {
        public Guid PrihlaseniNaAkciUzivatelId { get; set; }

        [ForeignKey("Akce")]
        public Guid AkceId { get; set; }
        public Akce Akce { get; set; }

        [ForeignKey("Uzivatel")]
        public Guid UzivatelId { get; set; }
        public Uzivatel Uzivatel { get; set; }


    }
}
