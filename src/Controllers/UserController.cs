/*
 * Serves the signed-in user's profile and the detail page of one member they manage. Index gathers
 * the user, their role, their own event registrations and the members they manage, alongside the
 * full unfiltered lists of patrols and events. DetailClena shows a member only when its SpravceId
 * equals the current user's id.
 */
using ObviLor.Models;
using ObviLor.ViewModels;
using System.Linq;
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Identity;
using ObviLor.Models.Repositare;

namespace ObviLor.Controllers
{
    public class UserController : Controller
    {
        private readonly IUzivatelRepository uzivatelRepository;
        private readonly UserManager<Uzivatel> userManager;
        private readonly IRoleRepository roleRepository;
        private readonly IDruzinaRepository druzinaRepository;
        private readonly IAkceRepository akceRepository;
        private readonly IPrihlaseniNaAkciUzivatelRepository prihlaseniNaAkciUzivatelRepository;
        private readonly IPrihlaseniNaAkciClenRepository prihlaseniNaAkciClenRepository;
        private readonly IClenRepository clenRepository;

        public UserController(UserManager<Uzivatel> userManager, IUzivatelRepository uzivatelRepository,IPrihlaseniNaAkciUzivatelRepository prihlaseniNaAkciUzivatelRepository, IPrihlaseniNaAkciClenRepository prihlaseniNaAkciClenRepository,
            IDruzinaRepository druzinaRepository, IAkceRepository akceRepository, IClenRepository clenRepository, IRoleRepository roleRepository)
        {
            this.userManager = userManager;
            this.roleRepository = roleRepository;
            this.uzivatelRepository = uzivatelRepository;
            this.druzinaRepository = druzinaRepository;
            this.akceRepository = akceRepository;
            this.prihlaseniNaAkciClenRepository = prihlaseniNaAkciClenRepository;
            this.prihlaseniNaAkciUzivatelRepository = prihlaseniNaAkciUzivatelRepository;
            this.clenRepository = clenRepository;
        }

        /// <summary>
        /// Authorization is set per action, since the class itself carries no Authorize attribute.
        /// </summary>
        [Authorize]
        public IActionResult Index()
        {


            // The user's row is read twice: once here for RoleId and once more for the view model.
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(this.User));
            int prihlasenyRoleId = uzivatelRepository.UzivatelPodleId(prihlasenyUserId).RoleId;

            // Druziny and Akce hold every patrol and every event, while the registration and
            // member lists are filtered to the current user's id.
            var userProfileVm = new UserViewModel
            {
                Uzivatel = uzivatelRepository.UzivatelPodleId(prihlasenyUserId),
                Druziny = druzinaRepository.VsechnyDruziny().ToList(),
                Akce = akceRepository.VsechnyAkce().ToList(),
                PrihlaseniNaAkciUzivatel = prihlaseniNaAkciUzivatelRepository.PrihlaseniNaAkciUzivatele(prihlasenyUserId).ToList(),
                Clenove = clenRepository.ClenoveUzivatele(prihlasenyUserId).ToList(),
                Role = roleRepository.RolePodleId(prihlasenyRoleId)
            };

            return View(userProfileVm);
        }

        [Authorize]
        public IActionResult DetailClena(Guid id)
        {
            Guid prihlasenyUserId = Guid.Parse(userManager.GetUserId(this.User));
            // A missing member makes ?. yield null, which never equals the user's Guid. An unknown
            // id and a member managed by someone else therefore both get the access-denied view.
            if (clenRepository.ClenPodleId(id)?.SpravceId != prihlasenyUserId)
            {
                return View("PristupZakazan");
            }

            // The member is loaded again by id. Its registrations come from PrihlaseniNaAkciClen,
            // and the patrols and events are full lists.
            var userProfileVm = new DetailClenaViewModel
            {
                Clen = clenRepository.ClenPodleId(id),
                Druziny = druzinaRepository.VsechnyDruziny().ToList(),
                PrihlaseniNaAkciClen = prihlaseniNaAkciClenRepository.PrihlaseniNaAkciClen(id).ToList(),
                Akce = akceRepository.VsechnyAkce().ToList(),
            };

            return View(userProfileVm);
        }
    }
}
