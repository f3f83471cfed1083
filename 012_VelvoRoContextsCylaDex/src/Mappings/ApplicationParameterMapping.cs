/*
 * Describes how ApplicationParameter rows are stored: a table name built from a schema, a
 * composite key, and each column's name, SQL type, nullability and length. The parameterless
 * constructor chains to the schema one with dbo, so the context's default model and its
 * schema-specific model run the same configuration.
 */
using System.Data.Entity.ModelConfiguration;
using VelvoRo.DataContracts.DataContracts_;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelvoRo.Contexts.CylaDex_.Mappings
{
    public class ApplicationParameterMapping : EntityTypeConfiguration<ApplicationParameter>
    {
        public ApplicationParameterMapping()
            : this("dbo")
        {
        }
    
        public ApplicationParameterMapping(string schema)
        {
            // The schema is joined to the table name with a dot, so schema cfg yields
            // cfg.ApplicationParameters.
            ToTable(schema + ".ApplicationParameters");
            // A row is identified by application and parameter together, so one application can
            // hold many parameters.
            HasKey(x => new { x.ApPaApplicationId, x.ApPaParameterId});

            // Neither key part is generated by the database, so the values set on the entity are
            // inserted as they are.
            Property(x => x.ApPaApplicationId).HasColumnName("ApPaApplicationID").IsRequired().HasColumnType("int").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            Property(x => x.ApPaParameterId).HasColumnName("ApPaParameterID").IsRequired().HasColumnType("int").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            Property(x => x.ApPaNumericValue).HasColumnName("ApPaNumericValue").IsRequired().HasColumnType("float");
            Property(x => x.ApPaDateValue).HasColumnName("ApPaDateValue").IsOptional().HasColumnType("datetime");
            Property(x => x.CreateDate).HasColumnName("CreateDate").IsOptional().HasColumnType("datetime");
            Property(x => x.CreateBy).HasColumnName("CreateBy").IsOptional().HasColumnType("varchar").HasMaxLength(50).IsUnicode(false);
            Property(x => x.ChangeDate).HasColumnName("ChangeDate").IsOptional().HasColumnType("datetime");
            Property(x => x.ChangeBy).HasColumnName("ChangeBy").IsOptional().HasColumnType("varchar").HasMaxLength(50).IsUnicode(false);
            Property(x => x.RecordId).HasColumnName("RecordID").IsRequired().HasColumnType("int");
            Property(x => x.ApPaTextValue).HasColumnName("ApPaTextValue").IsOptional().HasColumnType("varchar").IsUnicode(false);
        }
    }
}
