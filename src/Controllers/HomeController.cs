/*
 * Sends a request for the start page on to the news list, SeznamAktualit of the Aktuality
 * controller.
 */
using Microsoft.AspNetCore.Mvc;

namespace ObviLor.Controllers
{
    public class HomeController : Controller
    {
        // Úvodní stránka jsou aktuality.
        public IActionResult Index()
        {
            return RedirectToAction("SeznamAktualit", "Aktuality");
        }
    }
}
