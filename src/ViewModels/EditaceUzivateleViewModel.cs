/*
 * Form data for editing a user, with the user's former role held as text.
 */
using ObviLor.Models;

namespace ObviLor.ViewModels
{
    public class EditaceUzivateleViewModel
    {
        public Uzivatel Uzivatel { get; set; }

        public string ByvalaRole { get; set; }
    }
}
