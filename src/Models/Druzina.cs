/*
 * Entity for a group with an int id, a name, an information text and an optional leader; the
 * leader is nullable, so a group may have none.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ObviLor.Models
{
    public class Druzina
    {
        public int DruzinaId { get; set; }
        public string Nazev { get; set; }
        public string Informace { get; set; }
        //vedoucí družiny
        [ForeignKey("Uzivatel")]
        public Guid? VedouciDruzinyId { get; set; }
        public Uzivatel Uzivatel { get; set; }
    }
}
