/*
 * Stages and reads Uzivatel registrations for events in the shared context, mirroring the Clen
 * registration repository. Removal works by instance or by id, resolved first. Saving is left to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;
using ObviLor.Models.Repositare;

namespace ObviLor.Models.Repositare
{
    public class PrihlaseniNaAkciUzivatelRepository : IPrihlaseniNaAkciUzivatelRepository
    {
        private readonly ZalberelDbContext dbContext;

        public PrihlaseniNaAkciUzivatelRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public IEnumerable<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkciUzivatele(Guid id) => dbContext.PrihlaseniNaAkciUzivatel.Where(x => x.UzivatelId == id).ToList();
        public IEnumerable<PrihlaseniNaAkciUzivatel> VsechnaPrihlaseniNaAkci() => dbContext.PrihlaseniNaAkciUzivatel.ToList();

        /// <summary>
        /// Unlike PrihlaseniNaAkciUzivatele, this returns an unexecuted query that runs each time
        /// it is enumerated.
        /// </summary>
        public IEnumerable<PrihlaseniNaAkciUzivatel> PrihlaseniNaAkci(Guid id) => dbContext.PrihlaseniNaAkciUzivatel.Where(x => x.UzivatelId == id);

        public void PridaniPrihlaseni(PrihlaseniNaAkciUzivatel prihlaseni)
        {
            dbContext.PrihlaseniNaAkciUzivatel.Add(prihlaseni);
        }

        public void OdebraniPrihlaseni(PrihlaseniNaAkciUzivatel prihlaseni)
        {
            dbContext.PrihlaseniNaAkciUzivatel.Remove(prihlaseni);
        }

        public void OdebraniPrihlaseni(Guid id)
        {
            dbContext.PrihlaseniNaAkciUzivatel.Remove(PrihlaseniNaAkciPodleId(id));
        }

        /// <summary>
        /// Loads all registrations into memory, then returns the one with this id, or null.
        /// </summary>
        public PrihlaseniNaAkciUzivatel PrihlaseniNaAkciPodleId(Guid id) => VsechnaPrihlaseniNaAkci().Where(x => x.PrihlaseniNaAkciUzivatelId == id).FirstOrDefault();
     }
}
