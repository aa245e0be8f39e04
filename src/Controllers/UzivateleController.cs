/*
 * Serves the pages for managing user accounts and the members they look after. Each page action
 * starts with MaPravo, which takes the signed-in user's id from the current principal, loads that
 * user and then the role by RoleId, and compares the role name. Writes go through repositories
 * taken from the one unit of work and are saved by a single unitOfWork.Commit() per action. The
 * group and member actions then redirect to SeznamUzivatelu with a TempData message. A route id
 * that matches no user ends in the StrankaNenalezena view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using ObviLor.Models;
using ObviLor.Models.Repositare;
using ObviLor.ViewModels;

namespace ObviLor.Controllers
{
    /// <summary>
    /// Accounts and members: the user list, registration, a user's group and adding a member.
    /// Only "vedoucí" and "admin" may use it.
    /// </summary>
    [Authorize]
    public class UzivateleController : Controller
    {
        /// <summary>
        /// Every repository here comes from the injected unit of work, so the actions save through
        /// unitOfWork.Commit() and not through a repository.
        /// </summary>
        private readonly IUzivatelRepository uzivatelRepository;
        private readonly IRoleRepository roleRepository;
        private readonly IDruzinaRepository druzinaRepository;
        private readonly IClenRepository clenRepository;
        private readonly IClenArchivRepository clenArchivRepository;
        private readonly UserManager<Uzivatel> userManager;
        private readonly IUnitOfWork unitOfWork;

        public UzivateleController(IUnitOfWork unitOfWork, UserManager<Uzivatel> userManager)
        {
            this.unitOfWork = unitOfWork;
            this.userManager = userManager;
            this.uzivatelRepository = unitOfWork.UzivatelRepository;
            this.roleRepository = unitOfWork.RoleRepository;
            this.druzinaRepository = unitOfWork.DruzinaRepository;
            this.clenRepository = unitOfWork.ClenRepository;
            this.clenArchivRepository = unitOfWork.ClenArchivRepository;
        }

        /// <summary>
        /// Finds the role name in two lookups: the user row by the id from the principal, then the
        /// role by its RoleId. Guid.Parse throws if the principal carries no id; [Authorize] on the
        /// class keeps anonymous requests away from the actions.
        /// </summary>
        public string VratRoli()
        {
            var userId = Guid.Parse(userManager.GetUserId(User));
            var uzivatelRoleId = uzivatelRepository.UzivatelPodleId(userId).RoleId;
            return roleRepository.RolePodleId(uzivatelRoleId).Nazev;
        }

        /// <summary>
        /// The string comparison is exact and ordinal, so a role name with other case or without
        /// the accent does not match. Each VratRoli call repeats both lookups, and a user who is
        /// not vedoucí causes two calls.
        /// </summary>
        public bool MaPravo()
        {
            if (VratRoli() == "vedoucí" || VratRoli() == "admin")
                return true;
            return false;
        }

        public IActionResult SeznamUzivatelu()
        {
            // The rights check comes before any lookup, so a user without rights gets the
            // PristupZakazan view as an ordinary page, not a redirect.
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            // Načtené role se uživatelům doplní do Uzivatel.Role.
            roleRepository.VsechnyRole();
            var uzivatele = new UzivateleViewModel
            {
                Nadpis = "Uživatelé",
                Uzivatele = uzivatelRepository.VsichniUzivatele().OrderBy(x => x.Prijmeni).ToList()
            };
            return View(uzivatele);
        }

        public IActionResult Registrace()
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            ViewBag.Role = new SelectList(roleRepository.VsechnyRole(), "RoleId", "Nazev");
            return View();
        }

        [HttpPost]
        public async Task<IActionResult> Registrace(RegistraceViewModel registrace)
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            // An invalid model skips account creation and falls through to show the form again.
            if (ModelState.IsValid)
            {
                // Přihlašovací jméno je email, podle něj účet najde přihlášení.
                var uzivatel = registrace.Uzivatel;
                uzivatel.UserName = uzivatel.Email;
                // A missing password is passed as an empty string, so it is judged by the
                // configured Identity password rules, and any refusal comes back in
                // vysledek.Errors.
                var vysledek = await userManager.CreateAsync(uzivatel, registrace.Heslo ?? string.Empty);
                if (vysledek.Succeeded)
                {
                    // The archive entry is written only after Identity has created the account,
                    // and it reuses the account's Id as ClenArchivId. The Commit below saves it.
                    clenArchivRepository.PridaniArchivnihoClena(new ClenArchiv { ClenArchivId = uzivatel.Id, KrestniJmeno = uzivatel.KrestniJmeno, Prijmeni = uzivatel.Prijmeni });
                    unitOfWork.Commit();
                    return RedirectToAction("Dokonceni", "Registrace", new { id = uzivatel.Id, password = registrace.Heslo });
                }
                // Each Identity error is added under an empty key, so it shows as a message for
                // the whole form, not next to one field.
                foreach (var chyba in vysledek.Errors)
                {
                    ModelState.AddModelError(string.Empty, chyba.Description);
                }
            }
            // ViewBag is not kept between requests, so the role list is built again for every form
            // that is shown again.
            ViewBag.Role = new SelectList(roleRepository.VsechnyRole(), "RoleId", "Nazev");
            return View(registrace);
        }

        public IActionResult PridaniDruzinyUzivateli(Guid id)
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            var uzivatel = uzivatelRepository.UzivatelPodleId(id);
            if (uzivatel == null)
            {
                return View("StrankaNenalezena");
            }
            // IdStareDruziny holds the user's current DruzinaId, which may be null when no group
            // is set.
            var pridani = new PridaniDruzinyUzivateliViewModel
            {
                Uzivatel = uzivatel,
                Druziny = druzinaRepository.VsechnyDruziny().ToList(),
                IdStareDruziny = uzivatel.DruzinaId
            };
            return View(pridani);
        }

        [HttpPost]
        public IActionResult PridaniDruzinyUzivateli(Guid id, PridaniDruzinyUzivateliViewModel pridani)
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            var uzivatel = uzivatelRepository.UzivatelPodleId(id);
            if (uzivatel == null)
            {
                return View("StrankaNenalezena");
            }
            // Only DruzinaId is taken from the post, and the stored user is reloaded by the route
            // id. If the post has no Uzivatel part, DruzinaId becomes null and the user's group is
            // cleared.
            uzivatel.DruzinaId = pridani.Uzivatel?.DruzinaId;
            uzivatelRepository.EditaceUzivatele(uzivatel);
            unitOfWork.Commit();
            TempData["Zprava"] = "Družina uživatele uložena.";
            return RedirectToAction("SeznamUzivatelu");
        }

        public IActionResult PridaniClena(Guid id)
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            // The group list is loaded before the null check below, so it is loaded even when the
            // user does not exist.
            var pridani = new PridaniClenaViewModel
            {
                EditovanyUzivatel = uzivatelRepository.UzivatelPodleId(id),
                Druziny = druzinaRepository.VsechnyDruziny().ToList()
            };
            if (pridani.EditovanyUzivatel == null)
            {
                return View("StrankaNenalezena");
            }
            return View(pridani);
        }

        [HttpPost]
        public IActionResult PridaniClena(Guid id, PridaniClenaViewModel pridani)
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            // EditovanyUzivatel is replaced by the stored user, so whatever the form sent for it
            // is ignored, and a form shown again still has it.
            pridani.EditovanyUzivatel = uzivatelRepository.UzivatelPodleId(id);
            if (pridani.EditovanyUzivatel == null)
            {
                return View("StrankaNenalezena");
            }
            if (!ModelState.IsValid)
            {
                // Groups are not posted back, so they are reloaded before the form is shown with
                // its errors.
                pridani.Druziny = druzinaRepository.VsechnyDruziny().ToList();
                return View(pridani);
            }
            // Správcem nového člena je tento uživatel (rodič).
            var clen = pridani.NovyClen;
            clen.SpravceId = id;
            clenRepository.PridaniClena(clen);
            // The archive copy takes the member's ClenId as read after PridaniClena. Both inserts
            // are saved by the single Commit that follows.
            clenArchivRepository.PridaniArchivnihoClena(new ClenArchiv { ClenArchivId = clen.ClenId, KrestniJmeno = clen.KrestniJmeno, Prijmeni = clen.Prijmeni });
            unitOfWork.Commit();
            TempData["Zprava"] = "Člen úspěšně přidán.";
            return RedirectToAction("SeznamUzivatelu");
        }
    }
}
