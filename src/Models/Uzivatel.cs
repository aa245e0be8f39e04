/*
 * Application user built on IdentityUser with Guid keys, adding required names limited to 25
 * characters, a required Role and an optional Druzina.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.AspNetCore.Identity;
using System.ComponentModel.DataAnnotations;

namespace ObviLor.Models
{
    public class Uzivatel :IdentityUser<Guid>
    {
        [Required( ErrorMessage = "Vyplnění jména je vyžadováno")]
        [StringLength(25)]
        public string KrestniJmeno { get; set; }

        [Required(ErrorMessage = "Vyplnění příjmení je vyžadováno")]
        [StringLength(25)]
        public string Prijmeni { get; set; }

        [ForeignKey("Role")]
        public int RoleId { get; set; }
        public Role Role { get; set; }


        [ForeignKey("Druzina")]
        public int? DruzinaId { get; set; }
        public Druzina Druzina { get; set; }


    }
}
