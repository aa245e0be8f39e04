/*
 * Registration form data: the new user, with the password held in its own field.
 */
using ObviLor.Models;

namespace ObviLor.ViewModels
{
    public class RegistraceViewModel
    {
        public Uzivatel Uzivatel { get; set; }
        public string Heslo { get; set; }
    }
}
