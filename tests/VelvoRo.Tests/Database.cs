/*
 * Shared fixture for database tests. Its constructor runs once for the collection and writes the
 * connection string into the current user's registry, where the program's static context factory
 * reads it. The static helpers open a new SqlClient connection on each call to run a command, read
 * one value or empty tables. Catalogue deserializes the generated product catalogue, so jobs that
 * only need names can run without the service.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Win32;
using SYRATO.DHSerializer_;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using VelvoRo.Libraries.ConfigGenerator_;
using Xunit;

namespace VelvoRo.Tests
{
    /// <summary>
    /// The database behind the SQL Server stand-in: the registry names it as the program's
    /// installation does, and each test stores its rows through SqlClient.
    /// </summary>
    public class Database
    {
        public const string ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=VCS;User ID=sa;Password=stand-in";

        public Database()
        {
            // CreateSubKey opens the key or creates it, so a rerun overwrites the value.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\SYRATO\SYRATO DBConnect\App9000"))
                key.SetValue("ConnectStringADO", ConnectionString);
        }

        public static void Execute(string sql, params object[] values)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                // Values bind by position to @p0, @p1 and so on. A null becomes DBNull.Value,
                // because AddWithValue with null leaves the parameter without a value and the
                // command fails.
                for (var i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public static void Empty(params string[] tables)
        {
            // Each table is cleared by its own command and connection, with no transaction
            // spanning them.
            foreach (var table in tables)
                Execute("DELETE FROM " + table);
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<Database>
    {
    }

    /// <summary>
    /// The catalogue as the ProductsConfig service holds it (part 008), for tests of jobs that
    /// only read names from it.
    /// </summary>
    public class Catalogue : IProductsConfigServiceClient
    {
        public Catalogue()
        {
            SyratoProductsWithSetups = DataContractSerialization.DeSerialize<SYRATOProductsWithSetups>(new ConfigGenerator().GetSerializedConfig());
            // The copy makes product-name lookups ignore case, so "tcs service" finds "TCS
            // Service".
            SyratoProductsWithSetups.ProductsWithSetups = new Dictionary<string, string>(SyratoProductsWithSetups.ProductsWithSetups, StringComparer.InvariantCultureIgnoreCase);
        }

        public SYRATOProductsWithSetups SyratoProductsWithSetups { get; }
    }
}
