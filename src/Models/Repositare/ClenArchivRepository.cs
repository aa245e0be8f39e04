/*
 * Adds, lists and updates archived members in the shared context; changes take effect when the
 * caller saves. Update attaches the given instance and marks all its properties modified.
 */
using System.Collections.Generic;
using System.Linq;

using ObviLor.Models;
using ObviLor.Models.Repositare;
using Microsoft.EntityFrameworkCore;

namespace ObviLor.Models.Repositare
{
    public class ClenArchivRepository : IClenArchivRepository
    {
        private readonly ZalberelDbContext dbContext;

        public ClenArchivRepository(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public void PridaniArchivnihoClena(ClenArchiv clen)
        {
            dbContext.ClenArchiv.Add(clen);
        }

        public IEnumerable<ClenArchiv>VsichniArchivniCleni() => dbContext.ClenArchiv.ToList();

        public void Aktualizace(ClenArchiv clen)
        {
            dbContext.ClenArchiv.Update(clen);
        }
        
    }
}
