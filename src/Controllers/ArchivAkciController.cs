/*
 * Shows archived events to signed-in users whose role is vedoucí or admin, as a list sorted newest
 * first and as a detail page. Each action first resolves the current user's role through VratRoli
 * and MaPravo. Users with other roles get the PristupZakazan view, and an empty or unknown result
 * gets ZadnyObsahKZobrazeni. The detail page joins three sources in memory: the archived event,
 * the archived registrations pointing at it, and the archived members those registrations name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Identity;
using ObviLor.Models;
using ObviLor.ViewModels;
using ObviLor.Models.Repositare;

namespace ObviLor.Controllers
{
    [Authorize]
    public class ArchivAkciController : Controller
    {
        private readonly IAkceRepository akceRepository;
        private readonly IUzivatelRepository uzivatelRepository;
        private readonly IClenRepository clenRepository;
        private readonly UserManager<Uzivatel> userManager;
        private readonly IPrihlaseniArchivRepository prihlaseniArchivRepository;
        private readonly IClenArchivRepository clenArchivRepository;
        private readonly IRoleRepository roleRepository;
        private readonly IUnitOfWork unitOfWork;

        /// <summary>
        /// Every repository field is read from the single injected unit of work, not from separate
        /// constructor arguments.
        /// </summary>
        public ArchivAkciController(IAkceRepository akceRepository, UserManager<Uzivatel> userManager, IUnitOfWork unitOfWork)
        {
            this.akceRepository = unitOfWork.AkceRepository;
            this.userManager = userManager;
            this.unitOfWork = unitOfWork;
            this.uzivatelRepository = unitOfWork.UzivatelRepository;
            this.clenRepository = unitOfWork.ClenRepository;
            this.prihlaseniArchivRepository = unitOfWork.PrihlaseniArchivRepository;
            this.clenArchivRepository = unitOfWork.ClenArchivRepository;
            this.roleRepository = unitOfWork.RoleRepository;
        }

        /// <summary>
        /// Maps the signed-in user's Identity id to their RoleId and then to the role's Nazev. The
        /// user and role rows are expected to exist, since each lookup result is dereferenced
        /// directly.
        /// </summary>
        public string VratRoli()
        {
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(this.User));
            int prihlasenyRoleId = uzivatelRepository.UzivatelPodleId(prihlasenyUserId).RoleId;

            string role = roleRepository.RolePodleId(prihlasenyRoleId).Nazev;
            return role;
        }

        /// <summary>
        /// String equality is ordinal and case-sensitive, so only the exact names vedoucí and admin
        /// pass.
        /// </summary>
        public bool MaPravo()
        {
            if (VratRoli() == "vedoucí" || VratRoli() == "admin")
                return true;
            else
                return false;
        }

        public IActionResult SeznamArchivnichAkci()
        {
            if (MaPravo())
            {
                // The query runs once here only to test for emptiness, and again below for
                // sorting.
                if (akceRepository.VsechnyArchivniAkce().ToList().Count() > 0)
                {

                    AkceArchivViewModel akceArchivViewModel = new AkceArchivViewModel()
                    {
                        ArchivAkci = new List<Akce>()
                    };

                    // Orders by year, then by the month converted through
                    // DatumPrevody.MesicCiselne and int.Parse, then by day, all descending. A
                    // month text that does not convert to digits makes int.Parse throw. Example:
                    // of two events in one year whose months convert to 6 and 11, the 11 is listed
                    // first, and within one month day 20 comes before day 3.
                    akceArchivViewModel.ArchivAkci = akceRepository.VsechnyArchivniAkce().OrderByDescending(ak => ak.RokKonani).ThenByDescending(ak => int.Parse(DatumPrevody.MesicCiselne(ak.MesicKonani))).ThenByDescending(ak => ak.DenKonani).ToList();

                    return View(akceArchivViewModel);
                }
                else
                    return View("ZadnyObsahKZobrazeni");
            }
            else
                return View("PristupZakazan");
        }

        public IActionResult DetailArchivniAkce(Guid Id)
        {
            if (MaPravo())
            {

                AkceArchivViewModel detailArchivniAkce = new AkceArchivViewModel()
                {
                    Akce = akceRepository.VsechnyArchivniAkce().FirstOrDefault(a => a.AkceId == Id),
                    ArchivClenu = new List<ClenArchiv>(),
                    ArchivniPrihlasen = new List<PrihlaseniArchiv>()
                };

                // The event is searched only among archived events, so the id of a non-archived or
                // missing event ends here.
                if (detailArchivniAkce.Akce == null)
                    return View("ZadnyObsahKZobrazeni");

                foreach (PrihlaseniArchiv ak in prihlaseniArchivRepository.VsechnaArchivniPrihlaseni())
                {
                    if (ak.AkceArchivId == detailArchivniAkce.Akce.AkceId && detailArchivniAkce.Akce.ArchivniAkce == true)
                    {
                        detailArchivniAkce.ArchivniPrihlasen.Add(ak);
                    }
                }

                // For each collected registration, every archived member with the same
                // ClenArchivId is appended. The member list therefore follows registration order
                // and repeats a member named by two registrations.
                foreach (PrihlaseniArchiv item in detailArchivniAkce.ArchivniPrihlasen)
                {
                    foreach (ClenArchiv iteam in clenArchivRepository.VsichniArchivniCleni())
                    {
                        if (iteam.ClenArchivId == item.ClenArchivId)
                        {
                            detailArchivniAkce.ArchivClenu.Add(iteam);
                        }
                    }
                }
                return View(detailArchivniAkce);
            }
            else
                return View("PristupZakazan");
        }
    }
}
