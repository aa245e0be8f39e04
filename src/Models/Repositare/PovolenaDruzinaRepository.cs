/*
 * Manages the permissions linking Druzina to Akce in the shared context: add, look up by id,
 * remove one, remove all for an event. All changes stay pending until the caller saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

using ObviLor.Models;


namespace ObviLor.Models.Repositare
{
    public class PovolenaDruzinaRepository : IPovolenaDruzinaRepository
    {
        private readonly ZalberelDbContext dbContext;

        public PovolenaDruzinaRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public void OdebraniPovoleneDruziny(Guid povolenaDruzinaId)
        {
            PovolenaDruzina p = PovoleneDruzinyPodleId(povolenaDruzinaId);
            dbContext.PovolenaDruzina.Remove(p);
        }

        public PovolenaDruzina PovoleneDruzinyPodleId(Guid povolenaDruzinaId) => dbContext.PovolenaDruzina.FirstOrDefault(p => p.PovolenaDruzinaId == povolenaDruzinaId);

        public void PridaniPovoleneDruziny(PovolenaDruzina povolenaDruzina)
        {
            dbContext.PovolenaDruzina.Add(povolenaDruzina);
        }

        public IEnumerable<PovolenaDruzina> VsechnyPovoleneDruziny()=>dbContext.PovolenaDruzina.ToList();
        

        public void VymazPovoleneDruzinyProAkci(Guid akceId)
        {
            // Removes every permission row of the given event at once; an event with none leaves
            // the context unchanged.
            dbContext.PovolenaDruzina.RemoveRange(dbContext.PovolenaDruzina.Where(x => x.AkceId == akceId));
        }
    }
}
