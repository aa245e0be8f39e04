/*
 * Reads and stages changes to Akce rows through the shared context, split into current and
 * archived by the ArchivniAkce flag. Lookups by id eagerly load PovoleneDruziny. Nothing is
 * written until the caller saves the context, for example through UnitOfWork.Commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

using ObviLor.Models;

namespace ObviLor.Models.Repositare
{
    public class AkceRepository : IAkceRepository
    {
        private readonly ZalberelDbContext dbContext;

        public AkceRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        /// <summary>
        /// Only non-archived events; archived ones come from VsechnyArchivniAkce.
        /// </summary>
        public List<Akce> VsechnyAkce()=> dbContext.Akce.Where(x=>x.ArchivniAkce==false).ToList();
         
         
        public Akce AkcePodleId(Guid akceId) => dbContext.Akce.Include(x => x.PovoleneDruziny).FirstOrDefault(a => a.AkceId == akceId); 

        public void EditaceAkce(Akce akce)
        {
            // Expects an existing id; the fields are copied onto the entity loaded here, so change
            // tracking carries them to the next save without an Update call.
            Akce a = AkcePodleId(akce.AkceId);
            a.Nazev = akce.Nazev;
            a.KratkyPopis = akce.KratkyPopis;
            a.DlouhyPopis = akce.DlouhyPopis;
            a.Stitek = akce.Stitek;
            a.DenKonani = akce.DenKonani;
            a.MesicKonani = akce.MesicKonani;
            a.RokKonani = akce.RokKonani;
        }

        public void OdebratAkci(Guid akceId)
        {
            Akce a = AkcePodleId(akceId);

            // Scans the whole PovolenaDruzina set and removes this event's rows first, so no
            // permission row is left pointing at the removed event.
            foreach (var p in dbContext.PovolenaDruzina)
            {
                if (p.AkceId == a.AkceId)
                {
                    dbContext.PovolenaDruzina.Remove(p);
                }
            }

            dbContext.Akce.Remove(a);
        }

        public void PridatAkci(Akce akce)
        {
            // New events always start as current, whatever flag the caller passed.
            akce.ArchivniAkce = false;
            dbContext.Akce.Add(akce);
        }
        
        public 
            
        List<Akce> VsechnyArchivniAkce() => dbContext.Akce.Where(x => x.ArchivniAkce == true).ToList();
    }
}
