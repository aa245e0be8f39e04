/*
 * View data for a user's page: the user, their role, groups, events, members and sign-ups, plus a
 * nested password form.
 */
using ObviLor.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
namespace ObviLor.ViewModels
{
    public class UserViewModel
    {
        //heslo
        [BindProperty]
        public InputModel Input { get; set; } 

        //uzivatel
        public Uzivatel Uzivatel { get; set; }
        public List<Druzina> Druziny { get; set; }
        public List<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatel { get; set; }
        public List<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen { get; set; }
        public List<Akce> Akce { get; set; }
        public Role Role { get; set; }
        public List<Clen> Clenove { get; set; }

        /// <summary>
        /// This is the nested password input. Password must be 6 to 100 characters long, and {2}
        /// and {1} in the message become 6 and 100.
        /// </summary>
        public class InputModel
        {
            [Required]
            [StringLength(100, ErrorMessage = "Heslo může být dlouhé maximálně {1} a minimálně {2} znaků.", MinimumLength = 6)]
            [DataType(DataType.Password, ErrorMessage = "Špatný formát hesla.")]
            [Display(Name = "Heslo")]
            public string Password { get; set; }

          

            /// <summary>
            /// ConfirmPassword is not Required, but Compare fails whenever it differs from
            /// Password, so an empty confirmation fails against a non-empty password.
            /// </summary>
            [DataType(DataType.Password, ErrorMessage = "Špatný formát hesla.")]
            [Display(Name = "Potvrzení hesla")]
            [Compare("Password", ErrorMessage = "Zadaná hesla se neshodují")]
            public string ConfirmPassword { get; set; }
        }
    }
}
