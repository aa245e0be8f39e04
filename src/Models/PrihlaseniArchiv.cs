/*
 * Archived registration linking an Akce to a ClenArchiv; the ForeignKey attribute ties
 * AkceArchivId to the Akce navigation despite its different name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class PrihlaseniArchiv
    {
        public Guid PrihlaseniArchivId { get; set; }

        [ForeignKey("Akce")]
        public Guid AkceArchivId { get; set; }
        public Akce Akce { get; set; }

        [ForeignKey("ClenArchiv")]
        public Guid ClenArchivId { get; set; }
        public ClenArchiv ClenArchiv { get; set; }


    }
}
