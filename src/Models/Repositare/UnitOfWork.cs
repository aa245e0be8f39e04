/*
 * Groups all repositories over a single ZalberelDbContext, so changes staged through any of them
 * are written together by one SaveChanges call in Commit. Callers use the repositories to stage,
 * then call Commit once.
 */
using Microsoft.EntityFrameworkCore;

using ObviLor.Models;
using ObviLor.Models.Repositare;

namespace ObviLor.Models.Repositare
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly ZalberelDbContext dbContext;
        public IAkceRepository AkceRepository { get; set; }
        public IAktualitaRepository AktualitaRepository { get; set; }
        public IClenArchivRepository ClenArchivRepository { get; set; }
        public IClenRepository ClenRepository { get; set; }
        public IDruzinaRepository DruzinaRepository { get; set; }
        public IPovolenaDruzinaRepository PovolenaDruzinaRepository { get; set; }
        public IPrihlaseniArchivRepository PrihlaseniArchivRepository { get; set; }
        public IPrihlaseniNaAkciClenRepository PrihlaseniNaAkciClenRepository { get; set; }
        public IPrihlaseniNaAkciUzivatelRepository PrihlaseniNaAkciUzivatelRepository { get; set; }
        public IRoleRepository RoleRepository { get; set; }
        public IUzivatelRepository UzivatelRepository { get; set; }


        /// <summary>
        /// Every repository receives this same context instance; that is what lets Commit save
        /// their combined changes.
        /// </summary>
        public UnitOfWork(ZalberelDbContext dbContext)
        {
            this.dbContext = dbContext;
            AkceRepository = new AkceRepository(dbContext);
            AktualitaRepository = new AktualitaRepository(dbContext);
            ClenRepository = new ClenRepository(dbContext);
            ClenArchivRepository = new ClenArchivRepository(dbContext);
            DruzinaRepository = new DruzinaRepository(dbContext);
            PovolenaDruzinaRepository = new PovolenaDruzinaRepository(dbContext);
            PrihlaseniNaAkciClenRepository = new PrihlaseniNaAkciClenRepository(dbContext);
            PrihlaseniArchivRepository = new PrihlaseniArchivRepository(dbContext);
            PrihlaseniNaAkciUzivatelRepository = new PrihlaseniNaAkciUzivatelRepository(dbContext);
            RoleRepository = new RoleRepository(dbContext);
            UzivatelRepository = new UzivatelRepository(dbContext);

        }

        public void Commit()
        {
            // Writes every pending change from all repositories in one save.
            dbContext.SaveChanges();
        }
    }
}
