/*
 * Lists Druzina rows and changes a group's leader in the shared context, leaving saving to the
 * caller.
 */
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;

namespace ObviLor.Models.Repositare
{
    public class DruzinaRepository : IDruzinaRepository
    {
        private readonly ZalberelDbContext dbContext;

        public DruzinaRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }
        public void UpravaDruziny(Druzina druzina)
        {
            // Loads every group into memory and searches there; only VedouciDruzinyId is copied.
            Druzina b = VsechnyDruziny().FirstOrDefault(x => x.DruzinaId == druzina.DruzinaId);
            b.VedouciDruzinyId = druzina.VedouciDruzinyId;
        }

        public IEnumerable<Druzina> VsechnyDruziny() => dbContext.Druzina.ToList();
    }
}
