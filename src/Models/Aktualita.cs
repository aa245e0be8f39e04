/*
 * Entity for a news item with a title, a text of up to 1000 characters, a timestamp and the user
 * who wrote it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class Aktualita
    {
        public Guid AktualitaId { get; set; }

        [Required(ErrorMessage = "Aktualita musí mít název")]
        [StringLength(100, ErrorMessage = "Název aktuality je příliš dlouhý, maximální povolená délka je {1} znaků")]
        public string Nazev { get; set; }

        [Required(ErrorMessage = "Aktualita musí mít text")]
        [StringLength(1000, ErrorMessage = "Text aktuality je příliš dlouhý, maximální povolená délka je {1} znaků")]
        public string Text { get; set; }

        public DateTime Datum { get; set; }

        //Autor aktuality
        [ForeignKey("Uzivatel")]
        public Guid AutorId { get; set; }
        public Uzivatel Uzivatel { get; set; }

        
    }
}
