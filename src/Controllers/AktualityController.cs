/*
 * Serves the Aktualita pages: a paged list that needs no sign-in, and add, delete and edit forms
 * that do. Each protected action first gets the caller's role name from VratRoli, which maps the
 * signed-in user's Guid to a Uzivatel, then to its RoleId, then to that Role's Nazev. "admin" may
 * change any item, "vedoucí" only items whose AutorId is their own Guid, and other roles get the
 * PristupZakazan view. Each change goes through the repository taken from IUnitOfWork and is
 * followed by Commit, a TempData message and a redirect to the list.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using ObviLor.Models;
using ObviLor.Models.Repositare;
using SendGrid;
using SendGrid.Helpers.Mail;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using X.PagedList;

namespace Zalberel.Controllers
{
    public class AktualityController : Controller
    {

        private readonly IAktualitaRepository aktualitaRepository;
        private readonly IUzivatelRepository uzivatelRepository;
        private readonly IRoleRepository roleRepository;
        private readonly UserManager<Uzivatel> userManager;
        private readonly IUnitOfWork unitOfWork;


        /// <summary>
        /// Konstruktor obsahující potřebné repozitáře
        /// </summary>
        /// <param name="aktualitaRepository"></param>
        /// <param name="userManager"></param>
        /// <param name="unitOfWork"></param>
        public AktualityController(IAktualitaRepository aktualitaRepository, UserManager<Uzivatel> userManager, IUnitOfWork unitOfWork)
        {
            // All three repository fields come from unitOfWork, the same object whose Commit the
            // actions call; the aktualitaRepository parameter is not stored.
            this.aktualitaRepository = unitOfWork.AktualitaRepository;
            this.userManager = userManager;
            this.unitOfWork = unitOfWork;
            uzivatelRepository = unitOfWork.UzivatelRepository;
            roleRepository = unitOfWork.RoleRepository;
        }


        /// <summary>
        /// Metoda, která slouží k získání přihlášeného uživatele a aktuální role, který aktuálně zobrazuje stránku.
        /// </summary>
        public string VratRoli()
        {
            // Expects a signed-in user: GetUserId returns the id claim as text, and Guid.Parse
            // throws if that text is null or not a Guid. The lookups below scan the full user and
            // role lists.
            var prihlasenyUserId = System.Guid.Parse(userManager.GetUserId(User));
            var prihlasenyRoleId = uzivatelRepository.VsichniUzivatele().FirstOrDefault(x => x.Id == prihlasenyUserId).RoleId;
            var prihlasenyRole = roleRepository.VsechnyRole().FirstOrDefault(x => x.RoleId == prihlasenyRoleId).Nazev;
            return prihlasenyRole;
        }


        /// <summary>
        /// Ověřuje login a vrací vlastnost implementující pravidla pro oprávnění role který se pokouší o přístup na zadanou stránku.
        /// </summary>
        /// <returns></returns>
        /// Authorize control 
        public bool MaPravo()
        {
            // Exact, case-sensitive match on the role name, so "Admin" gives false. VratRoli can
            // run twice here, querying users and roles each time.
            if (VratRoli() == "vedoucí" || VratRoli() == "admin") return true;
            return false;
        }


        /// <summary>
        /// Seznam aktualit v pagedlist.
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        /// Aktuality List
        public object SeznamAktualit(int? pageNumber)
        {
            // Newest first by Datum; the whole list is loaded before paging.
            List<Aktualita> aktuality = aktualitaRepository.VsechnyAktuality().OrderByDescending(ak => ak.Datum).ToList();
            // No page number means page 1.
            int cisloStranky = pageNumber ?? 1;

            // An empty list is still paged below, giving an empty page alongside this message.
            if (aktuality.Count() == 0)
            {
                TempData["Zprava"] = "Žádné aktuality k zobrazení.";
            }

            // Pages hold five items, so with 12 items page 3 shows items 11 and 12. The page goes
            // to the view through ViewBag, not as the model.
            var strankaAktualit = aktuality.ToPagedList(cisloStranky, 5);
            ViewBag.StrankaAktualit = strankaAktualit;
            return View();
        }


        /// <summary>
        /// Formulář na přidání nové aktuality.
        /// </summary>
        /// <returns></returns>
        /// Add aktualita Form
        [Authorize]
        public IActionResult PridaniAktuality()
        {
            // Same role test as MaPravo, written inline.
            if (VratRoli() == "vedoucí" || VratRoli() == "admin")
            {
                return View();
            }
            return View("PristupZakazan");
        }


        /// <summary>
        /// Zpracování formuláře pro přidání aktuality.
        /// </summary>
        /// <param name="aktualita"></param>
        /// <returns></returns>
        /// Add Aktualita
        [Authorize]
        [HttpPost]
        public IActionResult PridaniAktuality(Aktualita aktualita)
        {
            // Rights are checked before validation, so a user without rights gets PristupZakazan
            // even when the form is invalid.
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }

            if (ModelState.IsValid)
            {
                // The author is set on the server from the signed-in user rather than from posted
                // data; the vedoucí ownership checks in delete and edit compare against this
                // value.
                aktualita.AutorId = System.Guid.Parse(userManager.GetUserId(User));
                aktualitaRepository.PridatAktualitu(aktualita);
                unitOfWork.Commit();
                TempData["Zprava"] = "Aktualita úspěšně přidána.";
                return RedirectToAction("SeznamAktualit");
            }

            // Re-renders the form without a model object when validation fails.
            return View();
        }


        /// <summary>
        /// Zobrazení detailu aktuality pro odebrání.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// Delete Aktualita Detail
        [Authorize]
        public IActionResult OdebraniAktuality(System.Guid id)
        {
            // Checks run in this order: rights, existence, then ownership. Existence comes first
            // so that AktualitaPodleId is only asked for ids found in the list.
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            else if (!aktualitaRepository.VsechnyAktuality().Any(x => x.AktualitaId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && aktualitaRepository.AktualitaPodleId(id).AutorId != System.Guid.Parse(userManager.GetUserId(User)))
            {
                // Reached when a vedoucí asks for an item whose AutorId is not their own Guid; an
                // admin never takes this branch.
                return View("PristupZakazan");
            }
            else
            {
                return View(aktualitaRepository.AktualitaPodleId(id));
            }
        }


        /// <summary>
        /// Zpracování odebrání aktuality.
        /// </summary>
        /// <param name="onPost"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        /// Delete post
        [Authorize]
        [HttpPost]
        public IActionResult OdebraniAktuality(System.Guid id, bool onPost = true)
        {
            // onPost only gives this overload a signature distinct from the GET action, which also
            // takes a Guid id; the body never reads it. The checks are repeated because the POST
            // is a separate request.
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            else if (!aktualitaRepository.VsechnyAktuality().Any(x => x.AktualitaId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && aktualitaRepository.AktualitaPodleId(id).AutorId != System.Guid.Parse(userManager.GetUserId(User)))
            {
                return View("PristupZakazan");
            }

            // Removal by id, persisted by the Commit that follows.
            aktualitaRepository.OdebratAktuality(id);
            unitOfWork.Commit();
            TempData["Zprava"] = "Aktualita úspěšně odebrána.";
            return RedirectToAction("SeznamAktualit");

        }


        /// <summary>
        /// Detail aktuality pro editaci. (Projekci aktuality k editaci.)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// Edit Selektovaté Aktuality z Detailu
        [Authorize]
        public IActionResult EditaceAktuality(System.Guid id)
        {
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            else if (!aktualitaRepository.VsechnyAktuality().Any(x => x.AktualitaId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && aktualitaRepository.AktualitaPodleId(id).AutorId != System.Guid.Parse(userManager.GetUserId(User)))
            {
                return View("PristupZakazan");
            }

            var aktualita = aktualitaRepository.AktualitaPodleId(id);
            // Renders the EditaceAktuality2 view, not the default view for this action.
            return View("EditaceAktuality2", aktualita);
        }


        /// <summary>
        /// Odeslání formuláře editace aktuality.
        /// </summary>
        /// <param name="aktualita"></param>
        /// <param name="onPost"></param>
        /// <returns></returns>
        /// Edit Aktualita Submit
        [Authorize]
        [HttpPost]
        public IActionResult EditaceAktuality(Aktualita aktualita, bool onPost = true)
        {
            // The checks use the posted AktualitaId, so ownership is judged by the stored item's
            // AutorId, not by any AutorId in the form.
            if (!MaPravo())
            {
                return View("PristupZakazan");
            }
            else if (!aktualitaRepository.VsechnyAktuality().Any(x => x.AktualitaId == aktualita.AktualitaId))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && aktualitaRepository.AktualitaPodleId(aktualita.AktualitaId).AutorId != System.Guid.Parse(userManager.GetUserId(User)))
            {
                return View("PristupZakazan");
            }

            if (ModelState.IsValid)
            {
                aktualitaRepository.EditaceAktuality(aktualita);
                unitOfWork.Commit();
                TempData["Zprava"] = "Aktualita úspěšně upravena.";
                return RedirectToAction("SeznamAktualit");
            }
            else
            {
                // Invalid input re-renders the EditaceAktuality view with the posted values.
                return View("EditaceAktuality", aktualita);
            }
            
        }
    }
}
