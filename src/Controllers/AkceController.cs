/*
 * Runs an MVC controller for events ("akce"): listing and searching them, showing details,
 * creating, editing and deleting them, and signing users or the members they manage on and off.
 * All repositories are taken from one unit of work, so changes staged through any of them are
 * saved together by unitOfWork.Commit. Most GET actions first call Archivace, which flags past
 * events as archived and moves their registrations into the archive repository. Permissions are
 * worked out on each call from the current user's role name via VratRoli and MaPravo. An edit that
 * withdraws an allowed group signs off the affected people and emails them through SendGrid.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ObviLor.Models;
using ObviLor.Models.Repositare;
using ObviLor.ViewModels;
using SendGrid;
using SendGrid.Helpers.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;

namespace ObviLor.Controllers
{

    /// <summary>
    /// Requires an authenticated user for every action. The repeated
    /// Guid.Parse(userManager.GetUserId(User)) calls rely on this, because Guid.Parse throws when
    /// the id is missing or malformed.
    /// </summary>
    [Authorize]
    public class AkceController : Controller
    {
        private readonly IAkceRepository akceRepository;
        private readonly IRoleRepository roleRepository;
        private readonly IUzivatelRepository uzivatelRepository;
        private readonly IClenRepository clenRepository;
        private readonly IUnitOfWork unitOfWork;
        private readonly IPovolenaDruzinaRepository povolenaDruzinaRepository;
        private readonly IPrihlaseniNaAkciUzivatelRepository prihlaseniNaAkciUzivatelRepository;
        private readonly IPrihlaseniNaAkciClenRepository prihlaseniNaAkciClenRepository;
        private readonly IDruzinaRepository druzinaRepository;
        private readonly IPrihlaseniArchivRepository prihlaseniArchivRepository;
        private readonly UserManager<Uzivatel> userManager;
        
        /// <summary>
        /// Takes every repository from the unit of work rather than injecting them one by one, so a
        /// single Commit saves work staged across them.
        /// </summary>
        public AkceController(UserManager<Uzivatel> userManager, IUnitOfWork unitOfWork)
        {
            this.userManager = userManager;
            this.unitOfWork = unitOfWork;
            this.akceRepository = unitOfWork.AkceRepository;
            this.roleRepository = unitOfWork.RoleRepository;
            this.uzivatelRepository = unitOfWork.UzivatelRepository;
            this.clenRepository = unitOfWork.ClenRepository;
            this.povolenaDruzinaRepository = unitOfWork.PovolenaDruzinaRepository;
            this.prihlaseniNaAkciUzivatelRepository = unitOfWork.PrihlaseniNaAkciUzivatelRepository;
            this.prihlaseniNaAkciClenRepository = unitOfWork.PrihlaseniNaAkciClenRepository;
            this.druzinaRepository = unitOfWork.DruzinaRepository;
            this.prihlaseniArchivRepository = unitOfWork.PrihlaseniArchivRepository;
        }
        /// <summary>
        /// Archives each event whose date has passed. It copies the event's member and user
        /// registrations into the archive, removes the live registrations and commits once per
        /// archived event. Events archived earlier match again on every call: their registrations
        /// are already gone, so only the flag is set and committed again.
        /// </summary>
        public void Archivace()
        {
            foreach (var akce in akceRepository.VsechnyAkce())
            {
                // An event is past if its year is earlier, or it is in the same year with an
                // earlier month, or it is in the same month with an earlier day. For example, on
                // day 15 of month 6, an event on day 14 of month 6 is archived, but one on day 15
                // is not. The month is stored as a string and converted through
                // DatumPrevody.MesicCiselne and int.Parse.
                if (akce.RokKonani < int.Parse(DatumPrevody.VratRok()) || (int.Parse(DatumPrevody.MesicCiselne(akce.MesicKonani))
                   < DatumPrevody.VratMesic() && akce.RokKonani == int.Parse(DatumPrevody.VratRok())) || 
                   (akce.DenKonani < int.Parse(DatumPrevody.VratDen()) && int.Parse(DatumPrevody.MesicCiselne(akce.MesicKonani)) 
                   == DatumPrevody.VratMesic() && akce.RokKonani == int.Parse(DatumPrevody.VratRok())))
                { 
                    akce.ArchivniAkce = true;
                    foreach (var prihlaseni in prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci())
                    {
                        if(prihlaseni.AkceId == akce.AkceId)
                        {
                            // The archive record has a single id column. Here it receives the
                            // member's ClenId, and in the user loop below it receives the
                            // UzivatelId.
                            var prihl = new PrihlaseniArchiv { AkceArchivId = akce.AkceId, ClenArchivId = prihlaseni.ClenId };
                            prihlaseniArchivRepository.PridaniArchivnihoPrihlaseni(prihl);
                            prihlaseniNaAkciClenRepository.OdebraniPrihlaseni(prihlaseni.PrihlaseniNaAkciClenId);
                        }
                    }
                    foreach (var prihlaseni in prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci())
                    {
                        if (prihlaseni.AkceId == akce.AkceId)
                        {
                            var prihl = new PrihlaseniArchiv { AkceArchivId = akce.AkceId, ClenArchivId = prihlaseni.UzivatelId };
                            prihlaseniArchivRepository.PridaniArchivnihoPrihlaseni(prihl);
                            prihlaseniNaAkciUzivatelRepository.OdebraniPrihlaseni(prihlaseni.PrihlaseniNaAkciUzivatelId);
                        }
                    }
                    // Commits inside the loop, so each past event's archive move is saved on its
                    // own.
                    unitOfWork.Commit();
                }
            }
        }
        [Authorize]
        public IActionResult DetailAkce(Guid id)
        {
            // Archiving runs first, so an event whose date has just passed is shown as not found
            // instead of with stale registrations.
            Archivace();
            var akce = new EditaceAkceViewModel
            {
                Akce = akceRepository.AkcePodleId(id),
                Druziny = druzinaRepository.VsechnyDruziny().ToList(),
                PovoleneDruziny = povolenaDruzinaRepository.VsechnyPovoleneDruziny().ToList(),
                PrihlaseniNaAkciClen = prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci().ToList(),
                PrihlaseniNaAkciUzivatel = prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci().ToList()
            };
            
            // Only these three roles register as themselves, so only they need their own user
            // record in the view model.
            if (VratRoli() == "člen" || VratRoli() == "admin" || VratRoli() == "vedoucí")
            {
                var userId = Guid.Parse(userManager.GetUserId(User));
                akce.Uzivatel = uzivatelRepository.UzivatelPodleId(userId);
            }

            // A missing event and an archived event both give the same not-found view.
            if (akce.Akce == null || akce.Akce.ArchivniAkce == true)
            {
                return View("StrankaNenalezena");
            }
            return View(akce);
        }
        /// <summary>
        /// Checks run in this order: edit rights, then that the event exists, then that a "vedoucí"
        /// is the event's author. A role without rights is therefore refused before the id is even
        /// looked up.
        /// </summary>
        public IActionResult EditaceAkce(Guid id)
        {
            Archivace();
            var Editace = new EditaceAkceViewModel();
            if (MaPravo() == false)
            {
                return View("PristupZakazan");
            }

            if(!akceRepository.VsechnyAkce().Any(x => x.AkceId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && akceRepository.AkcePodleId(id).AutorId != Guid.Parse(userManager.GetUserId(User)))
            {
                return View("PristupZakazan");
            }
            else
            {

                Editace.Akce = akceRepository.AkcePodleId(id);
                // Records which groups were allowed before the edit, using the fixed ids 1 to 4
                // (Modrasci, Fialky, Delfini, Chobotnice). For example, allowed rows with
                // DruzinaId 2 and 4 set PuvodniFialky and PuvodniChobotnice. The POST action
                // compares these flags with the new checkboxes.
                foreach (var druzina in Editace.Akce.PovoleneDruziny)
                {
                    if (druzina.AkceId == Editace.Akce.AkceId)
                    {
                        switch (druzina.DruzinaId)
                        {
                            case 1:
                                Editace.PuvodniModrasci = true;
                                continue;
                            case 2:
                                Editace.PuvodniFialky = true;
                                continue;
                            case 3:
                                Editace.PuvodniDelfini = true;
                                continue;
                            case 4:
                                Editace.PuvodniChobotnice = true;
                                continue;
                        }
                    }
                }

                if (MaPravo() == true)
                {
                    if (Editace.Akce == null)
                    {
                        return RedirectToAction("PridaniAkce", Editace);
                    }
                    return View("EditaceAkce2", Editace);
                }
                else
                {
                    return View("PristupZakazan");
                }
            }
        }
        /// <summary>
        /// Saves an edited event. It replaces its allowed groups, signs off people from groups that
        /// were withdrawn, emails them and then commits.
        /// </summary>
        [HttpPost]
        public IActionResult EditaceAkce(EditaceAkceViewModel editaceAkce)
        {   
            if (MaPravo() == false)
            {
                return View("PristupZakazan");
            }
            // A post without an Akce falls back to Guid.Empty, which matches no event and so
            // yields the not-found view.
            var upravovanaAkceId = editaceAkce.Akce?.AkceId ?? Guid.Empty;
            if (!akceRepository.VsechnyAkce().Any(x => x.AkceId == upravovanaAkceId))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí")
            {
                var prihlasenyId = Guid.Parse(userManager.GetUserId(User));
                // Authorship is checked against the stored event and not against the posted
                // AutorId, so a "vedoucí" can only change events they created.
                if (!akceRepository.VsechnyAkce().Any(x => x.AkceId == upravovanaAkceId && x.AutorId == prihlasenyId))
                {
                    return View("PristupZakazan");
                }
            }
            if (ModelState.IsValid)
            {

                // Rejects impossible dates first and then dates that are not in the future. Either
                // case re-renders the form with a message in TempData.
                if (!KontrolaExistenceData(editaceAkce.Akce.MesicKonani, editaceAkce.Akce.DenKonani, editaceAkce.Akce.RokKonani))
                {
                    TempData["Zprava"] = "Zadané datum neexistuje";
                    return View("EditaceAkce", editaceAkce);
                }
                else if (!KontrolaAktualnihoData(editaceAkce.Akce.MesicKonani, editaceAkce.Akce.DenKonani, editaceAkce.Akce.RokKonani))
                {
                    TempData["Zprava"] = "Nelze zadat již problěhlé datum ani dnešní den";
                    return View("EditaceAkce", editaceAkce);
                }
                else
                {


                    // Deletes the stored allowed groups and clears the posted collection, then
                    // re-adds one row for each ticked checkbox. Afterwards the allowed set matches
                    // the form exactly.
                    povolenaDruzinaRepository.VymazPovoleneDruzinyProAkci(editaceAkce.Akce.AkceId);
                    editaceAkce.Akce.PovoleneDruziny?.Clear();
                    PridaniPovoleneDruziny(editaceAkce.Modrasci,1, editaceAkce.Akce.AkceId);
                    PridaniPovoleneDruziny(editaceAkce.Fialky,2, editaceAkce.Akce.AkceId);
                    PridaniPovoleneDruziny(editaceAkce.Delfini,3, editaceAkce.Akce.AkceId);
                    PridaniPovoleneDruziny(editaceAkce.Chobotnice,4, editaceAkce.Akce.AkceId);

                    // & binds tighter than ||, so each line tests one group that was allowed
                    // before and is now unticked. For example, PuvodniFialky true with Fialky
                    // false makes the condition true.
                    if (!editaceAkce.Chobotnice & editaceAkce.PuvodniChobotnice ||
                        !editaceAkce.Delfini & editaceAkce.PuvodniDelfini ||
                        !editaceAkce.Fialky & editaceAkce.PuvodniFialky ||
                        !editaceAkce.Modrasci & editaceAkce.PuvodniModrasci)
                    {
                        // The lists are controller fields filled by Ovlivneni, so they are emptied
                        // before the four calls collect who is affected.
                        ovlivneniClenove.Clear();
                        ovlivneniUzivatele.Clear();
                        // Each call acts only on a group that went from allowed to not allowed. It
                        // removes that group's registrations for this event and records the people
                        // concerned.
                        Ovlivneni(4, editaceAkce.Chobotnice, editaceAkce.PuvodniChobotnice, editaceAkce.Akce.AkceId);
                        Ovlivneni(3, editaceAkce.Delfini, editaceAkce.PuvodniDelfini, editaceAkce.Akce.AkceId);
                        Ovlivneni(2, editaceAkce.Fialky, editaceAkce.PuvodniFialky, editaceAkce.Akce.AkceId);
                        Ovlivneni(1, editaceAkce.Modrasci, editaceAkce.PuvodniModrasci, editaceAkce.Akce.AkceId);

                        if(ovlivneniClenove.Count > 0 || ovlivneniUzivatele.Count > 0)
                        {
                            foreach (var uzivatel in ovlivneniUzivatele)
                            {
                                // Blocks until each email is sent. A failing send throws here,
                                // before the edit is saved.
                                OvlivneniMail(uzivatel, editaceAkce.Akce.Nazev).Wait();

                            }
                            foreach (var clen in ovlivneniClenove)
                            {
                                // Members are notified through the user stored as their SpravceId,
                                // and the member's first name goes into the message.
                                var spravce = uzivatelRepository.UzivatelPodleId(clen.SpravceId);
                                OvlivneniMail(spravce, editaceAkce.Akce.Nazev, clen.KrestniJmeno).Wait();
                            }
                            // Both branches finish the same way. The registrations Ovlivneni
                            // removed are saved by this same Commit.
                            akceRepository.EditaceAkce(editaceAkce.Akce);
                            unitOfWork.Commit();
                            TempData["Zprava"] = "Akce úspěšně upravena.";
                            return RedirectToAction("SeznamAkci");
                        }
                    }
                    akceRepository.EditaceAkce(editaceAkce.Akce);
                    unitOfWork.Commit();
                    TempData["Zprava"] = "Akce úspěšně upravena.";
                    return RedirectToAction("SeznamAkci");
                }
            }
            else
            {
                return View("EditaceAkce", editaceAkce);
            }
        }
        /// <summary>
        /// Shows who is attending an event to roles with edit rights. It passes full, unfiltered
        /// lists of members, users, allowed groups and registrations, so nothing is narrowed to
        /// this event here.
        /// </summary>
        public IActionResult KdoJedeNaAkci(Guid Id)
        {
            Archivace();
            if (MaPravo() == false)
            {
                return View("PristupZakazan");
            }
            else if(!akceRepository.VsechnyAkce().Any(x => x.AkceId == Id))
            {
                return View("StrankaNenalezena");
            }
            else
            {
                var kdoJede = new KdoJedeViewModel()
                {
                    Akce = akceRepository.AkcePodleId(Id),
                    ClenoveCoJedou = clenRepository.VsichniClenove().ToList(),
                    UzivateleCoJedou = uzivatelRepository.VsichniUzivatele().ToList(),
                    PovoleneDruzinyNaAkci = povolenaDruzinaRepository.VsechnyPovoleneDruziny().ToList(),
                    PrihlaseniNaAkciClen = prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci().ToList(),
                    PrihlaseniNaAkciUzivatel = prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci().ToList()
                };

                return View(kdoJede);
            }
        }   
        /// <summary>
        /// Edit rights belong only to the role names "vedoucí" and "admin".
        /// </summary>
        public bool MaPravo()
        {
            if (VratRoli() == "vedoucí" || VratRoli() == "admin")
                return true;
            return false;
        }
        /// <summary>
        /// Confirmation page for deleting an event. A "vedoucí" may only delete events they
        /// created, and archiving runs only once access is granted.
        /// </summary>
        public IActionResult OdebraniAkce(Guid id)
        {
            if(!akceRepository.VsechnyAkce().Any(x => x.AkceId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && akceRepository.AkcePodleId(id).AutorId != Guid.Parse(userManager.GetUserId(User)))
            {
                return View("PristupZakazan");
            }
            if (MaPravo() == true)
            {
                Archivace();
                return View();
            }
            return View("PristupZakazan");
        }
        /// <summary>
        /// The unused onPost parameter only gives this POST overload a signature different from the
        /// GET one. Permission, existence and authorship are checked again because the GET checks
        /// do not carry over.
        /// </summary>
        [HttpPost]
        public IActionResult OdebraniAkce(Guid id, bool onPost = true)
        {
            if (MaPravo() == false)
            {
                return View("PristupZakazan");
            }
            if (!akceRepository.VsechnyAkce().Any(x => x.AkceId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (VratRoli() == "vedoucí" && akceRepository.AkcePodleId(id).AutorId != Guid.Parse(userManager.GetUserId(User)))
            {
                return View("PristupZakazan");
            }
            // Removes the event's user and member registrations before the event itself, all saved
            // by one Commit.
            foreach (var p in prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci())
            {
                if (p.AkceId == id){
                    prihlaseniNaAkciUzivatelRepository.OdebraniPrihlaseni(p.PrihlaseniNaAkciUzivatelId);
                }
            }
            foreach (var p in prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci())
            {
                if (p.AkceId == id)
                {
                    prihlaseniNaAkciClenRepository.OdebraniPrihlaseni(p.PrihlaseniNaAkciClenId);
                }
            }
            akceRepository.OdebratAkci(id);
            unitOfWork.Commit();

            TempData["Zprava"] = "Akce úspěšně odebrána.";
            return RedirectToAction("SeznamAkci");
        }
        /// <summary>
        /// Sign-off page. Roles other than "rodič" are refused unless they hold a user registration
        /// for this event. A "rodič" passes and is given the chosen member to sign off.
        /// </summary>
        public IActionResult OdhlasitSeZAkce(Guid id, Guid clenId)
        {
            Archivace();
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(User));
            if (!akceRepository.VsechnyAkce().Any(x => x.AkceId == id))
            {
                return View("StrankaNenalezena");
            }
            else if (!prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci()
                .Any(x => x.UzivatelId == prihlasenyUserId && x.AkceId == id) && VratRoli() != "rodič")
            {
                return View("PristupZakazan");
            }
            else
            {
                var prihlaseni = new PrihlasitSeNaAkciViewModel
                {
                    Akce = akceRepository.AkcePodleId(id)
                };

                if (VratRoli() == "člen" || VratRoli() == "admin" || VratRoli() == "vedoucí")
                {
                    prihlaseni.Uzivatel = uzivatelRepository.UzivatelPodleId(prihlasenyUserId);
                }

                if (VratRoli() == "rodič")
                {
                    // Looks for clenId only among the current user's own members, so another
                    // person's member id leaves ClenKOdhlaseni null.
                    prihlaseni.ClenKOdhlaseni = clenRepository.ClenoveUzivatele(prihlasenyUserId).FirstOrDefault(x => x.ClenId == clenId);
                }

                return View(prihlaseni);
            }
        }
        /// <summary>
        /// Removes at most one matching registration per role. A "rodič" can only remove a
        /// registration whose member has them as SpravceId.
        /// </summary>
        [HttpPost]
        public IActionResult OdhlasitSeZAkce(PrihlasitSeNaAkciViewModel prihlasitSeNaAkci)
        {
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(User));
            if (VratRoli() == "člen" || VratRoli() == "admin" || VratRoli() == "vedoucí")
            {
                foreach (var p in prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci())
                {
                    if (prihlasitSeNaAkci.Akce.AkceId == p.AkceId && prihlasenyUserId == p.UzivatelId)
                    {
                        // Stops after the first match, since only one registration of this user
                        // for this event is being removed.
                        prihlaseniNaAkciUzivatelRepository.OdebraniPrihlaseni(p);
                        break;
                    }
                }
            }
            if (VratRoli() == "rodič")
            {
                foreach (var p in prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci())
                {
                    if (prihlasitSeNaAkci.Akce.AkceId == p.AkceId && prihlasitSeNaAkci.ClenKOdhlaseni.ClenId == p.ClenId
                        && clenRepository.ClenPodleId(p.ClenId).SpravceId == prihlasenyUserId)
                    {
                        prihlaseniNaAkciClenRepository.OdebraniPrihlaseni(p);
                        break;
                    }
                }
            }
            // Commits and reports success even when no matching registration was found.
            unitOfWork.Commit();
            TempData["Zprava"] = "Odhlášení proběhlo úspěšně.";
            return RedirectToAction("SeznamAkci");
        }
        /// <summary>
        /// Filled by Ovlivneni during an edit and read by the POST EditaceAkce to send the emails.
        /// They are cleared before each use.
        /// </summary>
        public List<Models.Clen> ovlivneniClenove = new List<Models.Clen>();
        public List<Uzivatel> ovlivneniUzivatele = new List<Uzivatel>();
        /// <summary>
        /// Acts only when a group was allowed before (puvodni) and is not now (nova). It then
        /// removes every registration for akceId whose member or user belongs to druzinaId and adds
        /// that person to the matching list. A member signed up for several affected events, or
        /// listed more than once, is added once per matching registration.
        /// </summary>
        public void Ovlivneni(int druzinaId, bool nova, bool puvodni, Guid akceId)
        {
            if (!nova & puvodni)
            {
                foreach (var prihlaseni in prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci())
                {
                    // A member's group is looked up through the member repository, because the
                    // registration row holds only ClenId.
                    if (prihlaseni.AkceId == akceId && clenRepository.VsichniClenove()
                         .Any(x => x.ClenId == prihlaseni.ClenId && x.DruzinaId == druzinaId))
                    {
                        ovlivneniClenove.Add(clenRepository.ClenPodleId(prihlaseni.ClenId));
                        prihlaseniNaAkciClenRepository.OdebraniPrihlaseni(prihlaseni);
                    }
                }
                foreach (var prihlaseni in prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci())
                {
                    if (prihlaseni.AkceId == akceId && uzivatelRepository.VsichniUzivatele()
                         .Any(x => x.Id == prihlaseni.UzivatelId && x.DruzinaId == druzinaId))
                    {
                        ovlivneniUzivatele.Add(uzivatelRepository.UzivatelPodleId(prihlaseni.UzivatelId));
                        prihlaseniNaAkciUzivatelRepository.OdebraniPrihlaseni(prihlaseni);
                    }
                }
            }
        }
        /// <summary>
        /// Shows an empty event form only to roles with edit rights.
        /// </summary>
        public IActionResult PridaniAkce()
        {
            var Editace = new EditaceAkceViewModel();

            if (MaPravo() == true)
            {

                return View(Editace);
            }
            else
            {
                return View("PristupZakazan");
            }
        }
        /// <summary>
        /// Creates an event after the same permission and date checks as editing.
        /// </summary>
        [HttpPost]
        public IActionResult PridaniAkce(EditaceAkceViewModel editaceAkce)
        {
            if (MaPravo() == false)
            {
                return View("PristupZakazan");
            }
            if (!ModelState.IsValid)
            {
                // These error paths render the view without passing the posted model back.
                return View();
            }
            else if (!KontrolaExistenceData(editaceAkce.Akce.MesicKonani, editaceAkce.Akce.DenKonani, editaceAkce.Akce.RokKonani))
            {
                TempData["Zprava"] = "Zadané datum neexistuje";
                return View();
            }
            else if (!KontrolaAktualnihoData(editaceAkce.Akce.MesicKonani, editaceAkce.Akce.DenKonani, editaceAkce.Akce.RokKonani))
            {
                TempData["Zprava"] = "Nelze zadat již proběhlé datum ani dnešní den";
                return View();
            }
            else
            {
                // The current user becomes the author, which later limits who, as a "vedoucí", may
                // edit or delete the event.
                editaceAkce.Akce.AutorId = Guid.Parse(userManager.GetUserId(User));
                akceRepository.PridatAkci(editaceAkce.Akce);
                TempData["Zprava"] = "Akce úspěšně přidána";

                // Adds one allowed-group row for each ticked checkbox, using ids 1 to 4. The event
                // and these rows are saved together by the Commit below.
                PridaniPovoleneDruziny(editaceAkce.Modrasci,1, editaceAkce.Akce.AkceId);
                PridaniPovoleneDruziny(editaceAkce.Fialky,2, editaceAkce.Akce.AkceId);
                PridaniPovoleneDruziny(editaceAkce.Delfini,3, editaceAkce.Akce.AkceId);
                PridaniPovoleneDruziny(editaceAkce.Chobotnice,4, editaceAkce.Akce.AkceId);

                unitOfWork.Commit();

                return RedirectToAction("SeznamAkci");
            }
        }
        /// <summary>
        /// Sign-up page. It collects the event, all registrations, the allowed groups for this
        /// event and, for a "rodič", the members they manage.
        /// </summary>
        public IActionResult PrihlasitSeNaAkci(Guid id)
        {
            Archivace();
            if (!akceRepository.VsechnyAkce().Any(x => x.AkceId == id))
            {
                return View("StrankaNenalezena");
            }

            var prihlaseni = new PrihlasitSeNaAkciViewModel
            {
                Akce = akceRepository.AkcePodleId(id),
                PovoleneDruzinyNaAkci = new List<PovolenaDruzina>(),
                ClenoveUzivatele = new List<Models.Clen>(),
                ClenoveKPrihlaseni = new List<Models.Clen>(),
                PrihlaseniNaAkciClen = prihlaseniNaAkciClenRepository.VsechnaPrihlaseniNaAkci().ToList(),
                PrihlaseniNaAkciUzivatel = prihlaseniNaAkciUzivatelRepository.VsechnaPrihlaseniNaAkci().ToList()
            };

            if (VratRoli() == "člen" || VratRoli() == "admin" || VratRoli() == "vedoucí")
            {
                Guid userId = Guid.Parse(userManager.GetUserId(User));
                prihlaseni.Uzivatel = uzivatelRepository.UzivatelPodleId(userId);
            }

            if (VratRoli() == "rodič")
            {
                // Keeps only members whose SpravceId is the current user.
                if (clenRepository.VsichniClenove() != null) 
                {
                    foreach (var clen in clenRepository.VsichniClenove())
                    {
                        if (clen.SpravceId == Guid.Parse(userManager.GetUserId(User)))
                        {
                            prihlaseni.ClenoveUzivatele.Add(clen);
                        }
                    }
                }   
            }

            // Filters the allowed groups down to those belonging to this event.
            foreach (var druzina in povolenaDruzinaRepository.VsechnyPovoleneDruziny())
            {
                if (druzina.AkceId == prihlaseni.Akce.AkceId)
                {
                    prihlaseni.PovoleneDruzinyNaAkci.Add(druzina);
                }
            }

            return View(prihlaseni);
        }
        /// <summary>
        /// The three self-registering roles add one user registration. Any other role goes to the
        /// member branch.
        /// </summary>
        [HttpPost]
        public IActionResult PrihlasitSeNaAkci(PrihlasitSeNaAkciViewModel prihlasitSeNaAkci)
        {
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(User));
            if (VratRoli() == "člen" || VratRoli() == "admin" || VratRoli() == "vedoucí")
            {
                var prihlaseniUzivatele = new PrihlaseniNaAkciUzivatel
                {
                    AkceId = prihlasitSeNaAkci.Akce.AkceId,
                    UzivatelId = prihlasenyUserId
                };
                prihlaseniNaAkciUzivatelRepository.PridaniPrihlaseni(prihlaseniUzivatele);
            }
            else
            {
 
                // Each posted member is registered only if it is ticked (Prihlasen) and the stored
                // member, not the posted one, has the current user as SpravceId. An unknown ClenId
                // gives null through ?. and is skipped.
                foreach (var clen in prihlasitSeNaAkci.ClenoveKPrihlaseni)
                {
                    if (clen.Prihlasen && clenRepository.ClenPodleId(clen.ClenId)?.SpravceId == prihlasenyUserId)
                    {
                        var prihlaseniClenu = new PrihlaseniNaAkciClen
                        {
                            AkceId = prihlasitSeNaAkci.Akce.AkceId,
                            ClenId = clen.ClenId
                        };
                        prihlaseniNaAkciClenRepository.PridaniPrihlaseni(prihlaseniClenu);
                    }
                }
            }
            // Commits even if nothing was added, so an empty selection still reports success.
            unitOfWork.Commit();
            TempData["Zprava"] = "Přihlášení proběhlo úspěšně.";

            return RedirectToAction("SeznamAkci");
        }
        /// <summary>
        /// Archives past events, then lists them in date order: by year, then by numeric month,
        /// then by day.
        /// </summary>
        public IActionResult SeznamAkci()
        {
            var akce = new AkceViewModel();
            Archivace();
            // For example, day 3 of month 2 comes before day 1 of month 11 in the same year,
            // because months are compared as numbers after MesicCiselne rather than as names.
            akce.Akce = akceRepository.VsechnyAkce().
                OrderBy(ak => ak.RokKonani).
                ThenBy(ak => int.Parse(DatumPrevody.MesicCiselne(ak.MesicKonani))).
                ThenBy(ak => ak.DenKonani).ToList();

            if (akce.Akce.Count() == 0)
            {
                TempData["Zprava"] = "Žádné akce k zobrazení.";
            }
            return View(akce);
        }
        /// <summary>
        /// Search. Each filter that is empty or null matches every event, and filled filters are
        /// combined with AND.
        /// </summary>
        [HttpPost]
        public IActionResult SeznamAkci(AkceViewModel akceViewModelPost)
        {
            var nazevAkceHledani = akceViewModelPost.NazevAkceHledani?.ToUpper();
            var mesicKHledani = akceViewModelPost.MesicKHledani?.ToUpper();
            var rokKHledani = akceViewModelPost.RokKHledani?.ToUpper();
            var akce = akceRepository.VsechnyAkce();

            // The name is matched as a case-insensitive substring after ToUpper. The month must
            // equal the stored month name ignoring case, and the year is compared as text, so
            // "2024" matches but " 2024" does not.
            var hledanaAkce = akce.Where(a =>
                   (string.IsNullOrEmpty(nazevAkceHledani) || a.Nazev.ToUpper().Contains(nazevAkceHledani)) &&
                   (a.MesicKonani.ToUpper() == mesicKHledani || string.IsNullOrEmpty(mesicKHledani)) &&
                   (a.RokKonani.ToString() == rokKHledani || string.IsNullOrEmpty(rokKHledani)))
                .OrderBy(a => a.Nazev);
            
            var akceViewModel = new AkceViewModel();
            // Sorts the matches by date in the same way as the GET list before the result is
            // shown.
            akceViewModel.Akce = hledanaAkce.
                OrderBy(ak => ak.RokKonani).
                ThenBy(ak => int.Parse(DatumPrevody.MesicCiselne(ak.MesicKonani))).
                ThenBy(ak => ak.DenKonani).ToList();

            if (akceViewModel.Akce.Count == 0)
            {
                TempData["Zprava"] = "Žádné akce k zobrazení.";
            }
            return View(akceViewModel);
        }
        /// <summary>
        /// Looks up the current user's record and then its role's name. Each call queries again, so
        /// a single action that tests several roles repeats these lookups.
        /// </summary>
        public string VratRoli()
        {
            var userId = Guid.Parse(userManager.GetUserId(User));

            var uzivatelRoleId = uzivatelRepository.UzivatelPodleId(userId).RoleId;
            var nazevRole = roleRepository.RolePodleId(uzivatelRoleId).Nazev;
            return nazevRole;
        }

        /// <summary>
        /// Returns true only for dates after today. For example, on day 15 of month 6 in the
        /// current year, day 15 gives false and day 16 gives true. With a null rok or den, the
        /// lifted comparisons are false and the date passes.
        /// </summary>
        private bool KontrolaAktualnihoData(string mesic, int? den, int? rok)
        {
            if (rok < int.Parse(DatumPrevody.VratRok()) || (rok == int.Parse(DatumPrevody.VratRok())
                && int.Parse(DatumPrevody.MesicCiselne(mesic)) < DatumPrevody.VratMesic()) ||
                (rok == int.Parse(DatumPrevody.VratRok()) && int.Parse(DatumPrevody.MesicCiselne(mesic)) == DatumPrevody.VratMesic()
                && den <= int.Parse(DatumPrevody.VratDen())))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects day 31 for "duben", "červen", "září" and "listopad", and for "únor" rejects day
        /// 30 and above in leap years or day 29 and above otherwise. Any other month string passes
        /// this check.
        /// </summary>
        private bool KontrolaExistenceData(string mesic, int? den, int? rok)
        { 
            if ((mesic == "únor" && PrestupnyRok(rok) && den >= 30) || 
                (mesic == "únor" && !(PrestupnyRok(rok)) && den >= 29) ||
                (mesic == "duben" && den >= 31)||
                (mesic == "červen" && den >= 31) ||
                (mesic == "září" && den >= 31) ||
                (mesic == "listopad" && den >= 31))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the Gregorian rule: 2024 and 2000 are leap years and 1900 is not. A null year gives
        /// a null remainder, and the method returns false.
        /// </summary>
        private bool PrestupnyRok(int? rok)
        {
            if (rok % 4 == 0 && (rok % 100 != 0 || rok % 400 == 0))
                return true;
            return false;
        }
        /// <summary>
        /// Stages an allowed-group row only when its checkbox is ticked. The caller commits it.
        /// </summary>
        private void PridaniPovoleneDruziny(bool druzina ,int druzinaId, Guid akceId)
        {
            if (druzina == true)
            {
                var povolenaDruzina = new PovolenaDruzina { AkceId = akceId, DruzinaId = druzinaId };
                povolenaDruzinaRepository.PridaniPovoleneDruziny(povolenaDruzina);
            }
        }

        /// <summary>
        /// Sends one plain-text notice of sign-off. Without jmeno, it tells the user that they were
        /// signed off; with jmeno, it tells the guardian which member was signed off.
        /// </summary>
        static async Task OvlivneniMail(Uzivatel komu, string nazevAkce, string jmeno = null)
        {
            var apiKey = "SENDGRID_API_KEY";
            // The API key is the literal string above, and the host comes from the SENDGRID_HOST
            // environment variable.
            var client = new SendGridClient(apiKey, Environment.GetEnvironmentVariable("SENDGRID_HOST"));
            var from = new EmailAddress("noreply@camp.example");
            var to = new EmailAddress(komu.Email);
            var subject = "Odhlášení z akce " + nazevAkce;
            var plainTextContent = string.Empty;
            if (jmeno == null)
            {
                plainTextContent = "Dobrý den, kvůli změně družin, které se mohou zůčastnit akce " + nazevAkce + ", jste byla z této akce odhlášena.";
            }
            else
            {
                plainTextContent = "Dobrý den, kvůli změně družin, které se mohou zůčastnit akce " + nazevAkce + ", byl člen " + jmeno + " z této akce odhlášen.";
            }
            // Passes null as the HTML body, so only plain text is sent.
            var msg = MailHelper.CreateSingleEmail(from, to, subject, plainTextContent, null);
            // The response is not inspected, so a rejected send that does not throw goes unnoticed
            // by the caller.
            var response = await client.SendEmailAsync(msg);
        }

    }
}
