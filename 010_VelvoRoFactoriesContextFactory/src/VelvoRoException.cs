/*
 * Defines the exception that ContextFactory throws when building a context fails; each constructor
 * passes its message, formatted text or inner exception straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VelvoRo.Factories.ContextFactory_ {
    public class VelvoRoException : Exception {
        public VelvoRoException() { }

        public VelvoRoException(string message) : base(message) { }

        /// <summary>
        /// string.Format throws FormatException when a placeholder index has no matching argument
        /// in args.
        /// </summary>
        public VelvoRoException(string format, params object[] args) : base(string.Format(format, args)) { }

        public VelvoRoException(string message, Exception innerException) : base(message, innerException) { }

        public VelvoRoException(string format, Exception innerException, params object[] args) : base(string.Format(format, args), innerException) { }

        protected VelvoRoException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
