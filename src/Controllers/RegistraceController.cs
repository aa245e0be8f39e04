/*
 * Finishes a user registration for vedoucí or admin. Dokonceni loads the user by id, sends them
 * the login email through RegistracniMail and then redirects by role. RoleId 1 goes to
 * PridaniDruzinyUzivateli on Uzivatele, and any other role goes to SeznamUzivatelu. The
 * repositories are injected directly rather than taken from a unit of work.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using ObviLor.Models;
using System;
using System.Threading.Tasks;
using ObviLor.ViewModels;
using SendGrid;
using SendGrid.Helpers.Mail;
using ObviLor.Models.Repositare;

namespace ObviLor.Controllers
{
    [Authorize]
    public class RegistraceController : Controller
    {
        private readonly IUzivatelRepository uzivatelRepository;      
        private readonly IRoleRepository roleRepository;
        private readonly UserManager<Uzivatel> userManager;

        public RegistraceController(IUzivatelRepository uzivatelRepository, IRoleRepository roleRepository, UserManager<Uzivatel> userManager)
        {
            this.uzivatelRepository = uzivatelRepository;            
            this.roleRepository = roleRepository;
            this.userManager = userManager;
        }

        public string VratRoli()
        {
            var userId = Guid.Parse(userManager.GetUserId(User));
            var uzivatelRoleId = uzivatelRepository.UzivatelPodleId(userId).RoleId;
            return roleRepository.RolePodleId(uzivatelRoleId).Nazev;
        }

        /// <summary>
        /// The id and password are bound from the request, and the password is passed unchanged
        /// into the email text.
        /// </summary>
        public IActionResult Dokonceni(Guid id, string password)
        {
            // Registraci dokončuje jen vedoucí nebo admin, stejně jako ji zakládá.
            if (!(VratRoli() == "vedoucí" || VratRoli() == "admin"))
            {
                return View("PristupZakazan");
            }
            Uzivatel uzivatel = uzivatelRepository.UzivatelPodleId(id);

            // Wait blocks until sending finishes. An exception from sending surfaces wrapped in an
            // AggregateException, while a non-success response does not stop the redirect.
            RegistracniMail(uzivatel, password).Wait();

            if (uzivatel.RoleId == 1)
            {
                return RedirectToAction("PridaniDruzinyUzivateli", "Uzivatele", new {id = id});
            }
            return RedirectToAction("SeznamUzivatelu", "Uzivatele");
        }

        /// <summary>
        /// Builds an HTML body containing the user's email and the given password, and sends it
        /// from a fixed sender address. The response is awaited but not inspected.
        /// </summary>
        private static async Task RegistracniMail(Uzivatel uzivatel, string password)
        {
            string apiKey = "<SENDGRID_API_KEY>";
            var client = new SendGridClient(apiKey, Environment.GetEnvironmentVariable("SENDGRID_HOST"));
            var from = new EmailAddress("noreply@troop-camp.example");
            var to = new EmailAddress(uzivatel.Email);
            var subject = "Registrace na webu Modřinky Tábor";
            var htmlTextContent = "Dobrý den, ahoj \n \n právě byl vytvořen nový účet na stránkách <a href=https://troop-camp.example/> 9. oddílu Modřinky</a> na tuto emailovou adresu. \nPřihlašovací údaje jsou: \n\n email = "+uzivatel.Email+"\nheslo = "+password+ "\n \nHeslo je automaticky generované a na stránkách si ho můžete změnit.";
            var msg = MailHelper.CreateSingleEmail(from, to, subject, null, htmlTextContent);
            var response = await client.SendEmailAsync(msg);
        }
    }
}
