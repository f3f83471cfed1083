/*
 * Builds Entity Framework DbContext instances of a caller-chosen type. Both methods read the
 * connection string for application id 9000 from the registry helper, create the context by
 * reflection, attach logging only when EnableLogging is set, and wrap any failure in
 * VelvoRoException. The non-tracking variant also turns off automatic change detection and
 * validation on save, while the tracking variant keeps the Entity Framework defaults.
 */
using System;
using System.Data.Entity;
using DatabaseFunctions = SYRATO.Vb6Foundation.DatabaseFunctions_;

namespace VelvoRo.Factories.ContextFactory_ {
    public static class ContextFactory {
        internal static readonly bool EnableLogging = false;
        internal static readonly Action<string> LogAction = Console.WriteLine;

        public static T CreateNonTrackingContext<T>() where T : DbContext {
            try {
                var sConnectionString = DatabaseFunctions.ReadConnectionStringFromRegistry.GetConnectionStringFromApplicationId(9000);
                // T needs a public constructor that takes one string. Without it, the call fails
                // and the error comes back as a VelvoRoException.
                var context = (T)Activator.CreateInstance(typeof (T), sConnectionString);
                if (EnableLogging) { context.Database.Log = LogAction; }
                context.Database.Connection.ConnectionString = sConnectionString;
                // With automatic detection off, edits made to loaded entities are not seen by
                // SaveChanges unless DetectChanges is called or the entity state is set
                // explicitly.
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.ValidateOnSaveEnabled = false;
                return context;
            } catch (Exception ex) {
                // Callers see only VelvoRoException, and the original exception type is reachable
                // only through InnerException.
                throw new VelvoRoException(ex.Message, ex);
            }
        }

        public static T CreateTrackingContext<T>() where T : DbContext {
            try {
                var sConnectionString = DatabaseFunctions.ReadConnectionStringFromRegistry.GetConnectionStringFromApplicationId(9000);
                var context = (T)Activator.CreateInstance(typeof (T), sConnectionString);
                if (EnableLogging) { context.Database.Log = LogAction; }
                context.Database.Connection.ConnectionString = sConnectionString;
                return context;
            } catch (Exception ex) {
                throw new VelvoRoException(ex.Message, ex);
            }
        }
    }
}
