/*
 * Two factory methods build a context the same way: they create it with its parameterless
 * constructor, attach a log sink only when the logging flag is set, and then replace its
 * connection string. The non-tracking variant also turns off automatic change detection and
 * validation on save, which suits read-only queries.
 */
using System;
using System.Linq.Expressions;
using VelvoRo.Contexts.CylaDex_;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
namespace VelvoRo.Components.DataAccess
{
    /// <summary>
    /// Builds Entity Framework contexts whose connection string always comes from configuration,
    /// whatever the context type would use by default. Construction errors are rethrown as
    /// VelvoRoException with the original as inner exception.
    /// </summary>
    public class ContextFactory : IContextFactory
    {
        private readonly IConfigurationReader _configurationReader;

        public ContextFactory(IConfigurationReader configurationReader)
        {
            _configurationReader = configurationReader;
        }

        public T CreateNonTrackingContext<T>() where T : System.Data.Entity.DbContext, new()
        {
            try
            {
                var context = new T();
                if (EnableLogging)
                    context.Database.Log = LogAction;
                // This runs after the constructor and before anything opens the connection, so any
                // connection string that the context type sets is overwritten.
                context.Database.Connection.ConnectionString = _configurationReader.ConnectionString;
                // Loaded entities are still attached, but SaveChanges and queries no longer scan
                // them for changes, so edits made through this context can go unsaved.
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.ValidateOnSaveEnabled = false;
                return context;
            }
            catch (Exception exc)
            {
                // The message is copied and the original exception is kept as the inner exception,
                // so its stack trace is not lost.
                throw new VelvoRoException(exc.Message,exc);
            }
        }

        public T CreateTrackingContext<T>() where T : System.Data.Entity.DbContext, new()
        {
            try
            {
                var context = new T();
                if (EnableLogging)
                    context.Database.Log = LogAction;
                context.Database.Connection.ConnectionString = _configurationReader.ConnectionString;
                return context;
            }
            catch (Exception exc)
            {
                throw new VelvoRoException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Because this is fixed at false, neither factory method ever attaches LogAction.
        /// </summary>
        private static readonly bool EnableLogging = false;

        /// <summary>
        /// When logging is enabled, Entity Framework's generated SQL is written to the console.
        /// </summary>
        private static readonly Action<string> LogAction = Console.WriteLine;
    }
}
