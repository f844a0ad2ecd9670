/*
 * Defines the Entity Framework 6 context over the deal, staff, tour and guide application tables,
 * and tells EF6 how to find SQLite's provider factories.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Bon_Voyage.Models
{
    public class Database1Entities3 : DbContext
    {
        static Database1Entities3()
        {
            // Null turns off database initialization, so EF neither creates nor checks the schema
            // and the tables must already exist.
            Database.SetInitializer<Database1Entities3>(null);
        }

        /// <summary>
        /// The connection string comes from the config entry named Database1Entities3.
        /// </summary>
        public Database1Entities3() : base("name=Database1Entities3") { }

        public DbSet<Deal> Deals { get; set; }
        public DbSet<staff> staffs { get; set; }
        public DbSet<Tour> Tours { get; set; }
        public DbSet<GuideTemp> GuideTemps { get; set; }
    }

    // The netstandard build of System.Data.SQLite registers no provider factory that EF6 can find by itself.
    public class SQLiteConfiguration : DbConfiguration, IDbProviderFactoryResolver
    {
        public SQLiteConfiguration()
        {
            SetProviderFactoryResolver(this);
        }

        /// <summary>
        /// Maps each connection type to its factory: a SQLite connection gets the SQLite factory,
        /// an EntityConnection gets EF's own, and any other type gets null.
        /// </summary>
        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            if (connection is SQLiteConnection) return SQLiteProviderFactory.Instance;
            if (connection is EntityConnection) return EntityProviderFactory.Instance;
            return null;
        }
    }
}
