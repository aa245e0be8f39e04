/*
 * Builds the patrol page for a signed-in člen or rodič, lets them email the patrol's leader, and
 * lets vedoucí or admin assign leaders to the four Druzina rows with ids 1 to 4. The GET
 * DetailDruziny takes the Druzina from the user's own DruzinaId or, for a parent, from the chosen
 * member. It then collects that patrol's users, members and non-archived allowed events by
 * scanning whole repositories. Its POST twin sends the message, stores the outcome in TempData and
 * redirects back to the GET. The leader POST stages all four updates before a single commit on the
 * shared unit of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Identity;
using ObviLor.Models;
using ObviLor.ViewModels;
using SendGrid;
using SendGrid.Helpers.Mail;
using ObviLor.Models.Repositare;

namespace ObviLor.Controllers
{
    [Authorize]
    public class MojeDruzinaController : Controller
    {
        private readonly IUzivatelRepository uzivatelRepository;
        private readonly IDruzinaRepository druzinaRepository;
        private readonly UserManager<Uzivatel> userManager;
        private readonly IRoleRepository roleRepository;
        private readonly IClenRepository clenRepository;
        private readonly IAkceRepository akceRepository;
        private readonly IPovolenaDruzinaRepository povolenaDruzinaRepository;
        private readonly IUnitOfWork unitOfWork;
        private static string _apiKey { get; set; } = "<SENDGRID_API_KEY>";

        public MojeDruzinaController(IUnitOfWork unitOfWork, UserManager<Uzivatel> userManager)
        {
            this.uzivatelRepository = unitOfWork.UzivatelRepository;
            this.druzinaRepository = unitOfWork.DruzinaRepository;
            this.userManager = userManager;
            this.roleRepository = unitOfWork.RoleRepository;
            this.clenRepository = unitOfWork.ClenRepository;
            this.akceRepository = unitOfWork.AkceRepository;
            this.povolenaDruzinaRepository = unitOfWork.PovolenaDruzinaRepository;
            this.unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Scans all users and all roles for the current user's row. If either FirstOrDefault finds
        /// nothing, it yields null and reading RoleId or Nazev throws.
        /// </summary>
        public string VratRoli()
        {
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(this.User));
            int prihlasenyRoleId = uzivatelRepository.VsichniUzivatele().FirstOrDefault(x => x.Id == prihlasenyUserId).RoleId;

            string role = roleRepository.VsechnyRole().FirstOrDefault(x => x.RoleId == prihlasenyRoleId).Nazev;
            return role;
        }

        public IActionResult DetailDruziny(Guid id)
        {
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(this.User));
            Uzivatel uzivatel = uzivatelRepository.UzivatelPodleId(prihlasenyUserId);
            int? prihlasenyDruzinaId = uzivatel.DruzinaId;

            MojeDruzinaViewModel mojeDruzina = new MojeDruzinaViewModel();

            // Leaders and admins have no patrol page of their own and get the access-denied view.
            if (VratRoli() == "vedoucí" || VratRoli() == "admin")

                return View("PristupZakazan");

            else if (VratRoli() == "člen" && prihlasenyDruzinaId == null || VratRoli() == "rodič" && !(clenRepository.ClenoveUzivatele(prihlasenyUserId).Any()))
            {
                // The condition above groups as (člen without DruzinaId) or (rodič without any
                // member), because && binds tighter than ||. Either case renders the page without
                // a patrol.
                mojeDruzina.MaDruzinu = false;

                return View(mojeDruzina);
            }
            else
            {
                mojeDruzina.MaDruzinu = true;

                mojeDruzina.UzivateleVDruzine = new List<Uzivatel>();
                mojeDruzina.ClenoveVDruzine = new List<Clen>();
                mojeDruzina.AkceDruziny = new List<Akce>();


                if (VratRoli() == "rodič")
                {
                    // The member is searched only among the parent's own members, so an id
                    // belonging to someone else's member gives null. Clen?.DruzinaId then compares
                    // as null, no Druzina matches, and the page falls back to MaDruzinu false
                    // below.
                    mojeDruzina.Clen = clenRepository.ClenoveUzivatele(prihlasenyUserId).FirstOrDefault(x => x.ClenId == id);

                    mojeDruzina.Druzina = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == mojeDruzina.Clen?.DruzinaId);

                    if (mojeDruzina.Druzina == null)
                    {
                        mojeDruzina.MaDruzinu = false;
                        return View(mojeDruzina);
                    }
                }
                else if (VratRoli() == "člen")
                {
                    // A člen's patrol comes straight from their own DruzinaId, and the id argument
                    // plays no part on this path.
                    mojeDruzina.Druzina = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == prihlasenyDruzinaId);
                }

                // From here on mojeDruzina.Druzina is dereferenced, so the branches above must
                // have set it.
                mojeDruzina.VedouciDruziny = uzivatelRepository.UzivatelPodleId(mojeDruzina.Druzina.VedouciDruzinyId);

                foreach (Uzivatel item in uzivatelRepository.VsichniUzivatele())
                {
                    if (item.DruzinaId == mojeDruzina.Druzina.DruzinaId)
                    {
                        mojeDruzina.UzivateleVDruzine.Add(item);
                    }
                }

                foreach (Clen item in clenRepository.VsichniClenove())
                {
                    if (item.DruzinaId == mojeDruzina.Druzina.DruzinaId)
                    {
                        mojeDruzina.ClenoveVDruzine.Add(item);
                    }
                }

                // PovolenaDruzina rows link events to patrols. Each linked event is loaded by
                // AkceId and kept only while ArchivniAkce is false.
                foreach (PovolenaDruzina item in povolenaDruzinaRepository.VsechnyPovoleneDruziny())
                {
                    if (item.DruzinaId == mojeDruzina.Druzina.DruzinaId)
                    {
                        Akce akce = akceRepository.AkcePodleId(item.AkceId);
                        if (akce.ArchivniAkce == false)
                        {
                            mojeDruzina.AkceDruziny.Add(akce);
                        }
                    }
                }

            }
            return View(mojeDruzina);
        }

        /// <summary>
        /// The leader is reloaded by the VedouciDruziny.Id posted with the form, so the view has to
        /// send that id back. The sender is always the signed-in user.
        /// </summary>
        [HttpPost]
        public IActionResult DetailDruziny(MojeDruzinaViewModel mojeDruzina)
        {
            Guid odesilatelId = Guid.Parse(userManager.GetUserId(this.User));
            Uzivatel odesilatel = uzivatelRepository.UzivatelPodleId(odesilatelId);
            Uzivatel vedouci = uzivatelRepository.UzivatelPodleId(mojeDruzina.VedouciDruziny.Id);

            // Result blocks the request until SendGrid answers, and IsSuccessStatusCode picks
            // which TempData message the redirected page shows.
            if (EmailVedouci(odesilatel, vedouci, mojeDruzina.TextEmailu).Result.IsSuccessStatusCode)
            {
                TempData["Zprava"] = "Zpráva úspěšně odeslána";
            }
            else
            {
                TempData["Zprava"] = "Zprávu se nepodařilo odeslat";
            }
            // For a parent this returns to the same member's page. For a člen, Clen is null and
            // the route has no id, so the GET binds Guid.Empty, which the člen path ignores.
            return RedirectToAction("DetailDruziny", new { id = mojeDruzina.Clen?.ClenId });
        }

        /// <summary>
        /// Offers every user whose RoleId is not 2 as a candidate, and loads the four fixed Druzina
        /// rows with ids 1 to 4 into named properties for the form.
        /// </summary>
        public IActionResult PridaniVedouciDruzine()
        {
            if (!(VratRoli() == "vedoucí" || VratRoli() == "admin"))
            {
                return View("PristupZakazan");
            }
            PridaniVedouciDruzineViewModel vedouciDruzine = new PridaniVedouciDruzineViewModel()
            {
                SeznamVedoucich = uzivatelRepository.VsichniUzivatele().Where(x => x.RoleId != 2).ToList(),

                Modrasci = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 1),
                Fialky = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 2),
                Delfini = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 3),
                Chobotnice = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 4)
            };

            return View(vedouciDruzine);
        }

        [HttpPost]
        public IActionResult PridaniVedouciDruzine(PridaniVedouciDruzineViewModel pridaniVedouciDruzine)
        {
            // Role se tu zjistí bez načtení uživatelů do kontextu. Načtený vedoucí dvou družin by se
            // při uložení tiše přesunul do jedné z nich místo chyby z databáze.
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(this.User));
            int prihlasenyRoleId = userManager.Users.Where(x => x.Id == prihlasenyUserId).Select(x => x.RoleId).First();
            string role = roleRepository.RolePodleId(prihlasenyRoleId).Nazev;
            if (!(role == "vedoucí" || role == "admin"))
            {
                return View("PristupZakazan");
            }
            Druzina modrasci = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 1);
            // Guid.Empty from the form means no leader was chosen and clears VedouciDruzinyId; any
            // other value is stored as given. The same rule repeats below for the rows with ids 2,
            // 3 and 4.
            if (pridaniVedouciDruzine.NovyVedouciModrasci == Guid.Empty)
            {
                modrasci.VedouciDruzinyId = null;
            }
            else
            {
                modrasci.VedouciDruzinyId = pridaniVedouciDruzine.NovyVedouciModrasci;
            }
            druzinaRepository.UpravaDruziny(modrasci);

            Druzina fialky = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 2);
            if (pridaniVedouciDruzine.NovyVedouciFialky == Guid.Empty)
            {
                fialky.VedouciDruzinyId = null;
            }
            else
            {
                fialky.VedouciDruzinyId = pridaniVedouciDruzine.NovyVedouciFialky;
            }
            druzinaRepository.UpravaDruziny(fialky);

            Druzina delfini = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 3);
            if (pridaniVedouciDruzine.NovyVedouciDelfini == Guid.Empty)
            {
                delfini.VedouciDruzinyId = null;
            }
            else
            {
                delfini.VedouciDruzinyId = pridaniVedouciDruzine.NovyVedouciDelfini;
            }
            druzinaRepository.UpravaDruziny(delfini);

            Druzina chobotnice = druzinaRepository.VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == 4);
            if (pridaniVedouciDruzine.NovyVedouciChobotnice == Guid.Empty)
            {
                chobotnice.VedouciDruzinyId = null;
            }
            else
            {
                chobotnice.VedouciDruzinyId = pridaniVedouciDruzine.NovyVedouciChobotnice;
            }
            druzinaRepository.UpravaDruziny(chobotnice);

            // One commit saves all four staged updates. Any exception from it, such as the
            // database error for one user leading two patrols, is caught and turned into a
            // TempData message before the redirect.
            try
            {
                unitOfWork.Commit();
            }
            catch
            {
                TempData["Zprava"] = "Tato akce není povolena, každý úživatel může být voudoucí právě jedné druižny.";
                return RedirectToAction("PridaniVedouciDruzine");
            }

            return RedirectToAction("PridaniVedouciDruzine");
        }

        /// <summary>
        /// Sends a plain-text message from the sender's own address to the leader's address with a
        /// fixed subject. The client host comes from the SENDGRID_HOST environment variable, and
        /// the Response is returned for the caller's status check.
        /// </summary>
        private static async Task<Response> EmailVedouci(Uzivatel odesilatel, Uzivatel vedouciDruziny, string text)
        {
            var client = new SendGridClient(_apiKey, Environment.GetEnvironmentVariable("SENDGRID_HOST"));

            var from = new EmailAddress(odesilatel.Email);
            var to = new EmailAddress(vedouciDruziny.Email);

            var predmet = $"Zpráva ze stránek 9. oddílu Modřinky";

            var msg = MailHelper.CreateSingleEmail(from, to, predmet, text, null);
            return await client.SendEmailAsync(msg);
        }
    }
}
