/*
 * Forgotten-password form that holds one required email address.
 */
using System.ComponentModel.DataAnnotations;

namespace ObviLor.ViewModels
{
    public class ZapomenuteHesloViewModel
    {
        /// <summary>
        /// The pattern accepts a local part of letters, digits, underscores, hyphens and dots, and
        /// a domain ending in 2 to 4 letters.
        /// </summary>
        [Required(ErrorMessage = "Vyplnění emailové adresy je vyžadováno")]
        [RegularExpression(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$", ErrorMessage = "Zadejte prosím validní adresu")]
        public string Email { get; set; }
    }
}
