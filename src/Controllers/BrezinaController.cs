/*
 * Returns the default Brezina view with no model and no data access.
 */
using Microsoft.AspNetCore.Mvc;

namespace ObviLor.Controllers
{
    public class BrezinaController : Controller
    {
        public IActionResult Brezina()
        {
            return View();
        }
    }
}
