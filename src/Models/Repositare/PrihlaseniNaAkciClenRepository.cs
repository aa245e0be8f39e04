/*
 * Stages and reads Clen registrations for events in the shared context. Removal works either by
 * instance or by registration id, the latter looking the row up first. Saving is left to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;
using ObviLor.Models.Repositare;

namespace ObviLor.Models.Repositare
{
    public class PrihlaseniNaAkciClenRepository : IPrihlaseniNaAkciClenRepository
    {
        private readonly ZalberelDbContext dbContext;

        public PrihlaseniNaAkciClenRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        /// <summary>
        /// Registrations of one Clen, filtered by ClenId in the database.
        /// </summary>
        public IEnumerable<PrihlaseniNaAkciClen> PrihlaseniNaAkciClen(Guid id) => dbContext.PrihlaseniNaAkciClen.Where(x => x.ClenId == id).ToList();

        public IEnumerable<PrihlaseniNaAkciClen> VsechnaPrihlaseniNaAkci() => dbContext.PrihlaseniNaAkciClen.ToList();
        public IEnumerable<PrihlaseniNaAkciClen> PrihlaseniNaAkci(Guid id) => dbContext.PrihlaseniNaAkciClen.Where(x => x.ClenId == id).ToList();
        

        public void PridaniPrihlaseni(PrihlaseniNaAkciClen prihlaseni)
        {
            dbContext.PrihlaseniNaAkciClen.Add(prihlaseni);
        }

        public void OdebraniPrihlaseni(PrihlaseniNaAkciClen prihlaseni)
        {
            dbContext.PrihlaseniNaAkciClen.Remove(prihlaseni);
        }

        public void OdebraniPrihlaseni(Guid id)
        {
            // Resolves the id to a stored row via PrihlaseniNaAkciPodleId before removing it.
            dbContext.PrihlaseniNaAkciClen.Remove(PrihlaseniNaAkciPodleId(id));
        }

        /// <summary>
        /// Loads all registrations into memory, then picks the one with this id, or null.
        /// </summary>
        public PrihlaseniNaAkciClen PrihlaseniNaAkciPodleId(Guid id) => VsechnaPrihlaseniNaAkci().Where(x => x.PrihlaseniNaAkciClenId == id).FirstOrDefault();
    }
}
