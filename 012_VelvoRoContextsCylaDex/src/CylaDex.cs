/*
 * Entity Framework context over two tables, application parameters and application log entries,
 * whose column layouts come from the mapping classes. The model is built either by OnModelCreating
 * with each mapping's default schema, or by the static CreateModel with a caller-chosen schema,
 * whose builder can be compiled and given to the model-taking constructor.
 */
namespace VelvoRo.Contexts.CylaDex_
{
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations.Schema;
    using VelvoRo.DataContracts.DataContracts_;
    using VelvoRo.Contexts.CylaDex_.Mappings;
    
    public class CylaDex : DbContext
    {
        static CylaDex()
        {
            // Passing null turns off database initialization, so EF neither creates nor checks the
            // database for this context.
            Database.SetInitializer<CylaDex>(null);
        }
    
        public CylaDex()
            : base("Name=BritetecConnectionString")
        {
        }

        public CylaDex(string connectionString)
            : base(connectionString)
        {
        }

        public CylaDex(string connectionString, System.Data.Entity.Infrastructure.DbCompiledModel model)
            : base(connectionString, model)
        {
        }

        public DbSet<ApplicationParameter> ApplicationParameters { get; set; }
        public DbSet<AppLog> AppLogs { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Configurations.Add(new ApplicationParameterMapping());
            modelBuilder.Configurations.Add(new AppLogMapping());
        }

        /// <summary>
        /// When a compiled model is given to the constructor, EF skips OnModelCreating, so this is
        /// how a non-default schema takes effect.
        /// </summary>
        public static DbModelBuilder CreateModel(DbModelBuilder modelBuilder, string schema)
        {
            modelBuilder.Configurations.Add(new ApplicationParameterMapping(schema));
            modelBuilder.Configurations.Add(new AppLogMapping(schema));
            return modelBuilder;
        }
    }
}
