/*
 * Returns the default NirmalaMary view with no model and no data access.
 */
using Microsoft.AspNetCore.Mvc;

namespace ObviLor.Controllers
{
    public class NirmalaMaryController : Controller
    {
        public IActionResult NirmalaMary()
        {
            return View();
        }
    }
}
