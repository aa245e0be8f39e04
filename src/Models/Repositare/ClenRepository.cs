/*
 * Reads and stages changes to Clen rows in the shared context; saving is left to the caller.
 * Members are found by their own id or by SpravceId, the Uzivatel who manages them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

using ObviLor.Models;
using ObviLor.Models.Repositare;

namespace ObviLor.Models.Repositare
{
    public class ClenRepository : IClenRepository
    {
        private readonly ZalberelDbContext dbContext;

        public ClenRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public List<Clen> VsichniClenove()=> dbContext.Clen.ToList();
         

        /// <summary>
        /// Returns the members whose SpravceId equals the given user id; empty list if none.
        /// </summary>
        public List<Clen> ClenoveUzivatele(Guid uzivatelId) => dbContext.Clen.Where(x => x.SpravceId == uzivatelId).ToList();

        public Clen ClenPodleId(Guid clenId)=>dbContext.Clen.FirstOrDefault(c => c.ClenId == clenId);
        

        public void EditaceClena(Clen clen)
        {
            // Copies the editable fields onto the stored row, then marks it modified for the next
            // save.
            Clen a = ClenPodleId(clen.ClenId);
            a.KrestniJmeno = clen.KrestniJmeno;
            a.Prijmeni = clen.Prijmeni;
            a.ClenId = clen.ClenId;
            a.DruzinaId=clen.DruzinaId;
            a.SpravceId = clen.SpravceId;
            dbContext.Clen.Update(a);
        }

        

        public void OdebraniClena(Clen clen)
        {
            // The stored row is looked up again, so a caller can pass an instance carrying only
            // ClenId.
            Clen a = ClenPodleId(clen.ClenId);
            dbContext.Clen.Remove(a);
        }

        public void PridaniClena(Clen clen)
        {
            dbContext.Clen.Add(clen);
        }
    }
}
