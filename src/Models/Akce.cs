/*
 * Entity for an event: name, short and long description, a date kept as separate day, month and
 * year fields, an optional tag, its author, the groups allowed on it and an archive flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class Akce
    {
        //id akce
        public Guid AkceId { get; set; }

        [Required(ErrorMessage="Akce musí mít název")]
        [StringLength(100)]
        public string Nazev { get; set; }

        [Required(ErrorMessage = "Akce musí mít základní popis")]
        [StringLength(500)]
        public string KratkyPopis { get; set; }

        [Required(ErrorMessage = "Akce musí mít popis")]
        [StringLength(10000)]
        public string DlouhyPopis { get; set; }

        [Required(ErrorMessage = "Zadejte den konání akce")]
        public int DenKonani { get; set; }

        /// <summary>
        /// Unlike day and year the month is text; DatumPrevody converts between its two-digit form
        /// and Czech month names.
        /// </summary>
        [Required(ErrorMessage = "Zadejte měsíc konání akce")]
        public string MesicKonani { get; set; }

        [Required(ErrorMessage = "Zadejte rok konání akce")]
        public int RokKonani { get; set; }
        /// <summary>
        /// The tag is optional and has no length limit.
        /// </summary>
        public string Stitek { get; set; }

        //Autor akce
        [ForeignKey("Uzivatel")]
        public Guid AutorId { get; set; }
        public Uzivatel Uzivatel { get; set; }

        public List<PovolenaDruzina> PovoleneDruziny { get; set; }

        public bool ArchivniAkce { get; set; }
        
    }
}
