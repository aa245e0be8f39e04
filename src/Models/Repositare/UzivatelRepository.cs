/*
 * Reads and stages changes to Uzivatel rows in the shared context; saving is left to the caller.
 * Removing a user also removes the members they manage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;

namespace ObviLor.Models.Repositare
{
    public class UzivatelRepository : IUzivatelRepository
    {
        private readonly ZalberelDbContext dbContext;

        public UzivatelRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        /// <summary>
        /// The id is nullable; a null id matches no user and yields null.
        /// </summary>
        public Uzivatel UzivatelPodleId(Guid? uzivatelId) => dbContext.Uzivatel.FirstOrDefault(a => a.Id == uzivatelId); 
        

        public IEnumerable<Uzivatel> VsichniUzivatele() => dbContext.Uzivatel.ToList();

        public void OdebraniUzivatele(Guid uzivatelId)
        {
            Uzivatel a = UzivatelPodleId(uzivatelId);

            // Scans all members and removes those whose SpravceId is this user before the user
            // itself is removed.
            foreach (var p in dbContext.Clen)
            {
                if (p.SpravceId == uzivatelId)
                {
                    dbContext.Clen.Remove(p);
                }
            }

            dbContext.Uzivatel.Remove(a);
        }

        public void EditaceUzivatele(Uzivatel uzivatel)
        {
            // Copies names, role and group onto the loaded user; change tracking carries them to
            // the next save.
            Uzivatel a = UzivatelPodleId(uzivatel.Id);
            a.KrestniJmeno = uzivatel.KrestniJmeno;
            a.Prijmeni = uzivatel.Prijmeni;
            a.RoleId = uzivatel.RoleId;
            a.DruzinaId = uzivatel.DruzinaId;
     }

    }
}
