/*
 * Provides the exception type that this data-access layer throws, and its constructors pass
 * through to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VelvoRo.Components.DataAccess
{
    public class VelvoRoException : Exception
    {
        public VelvoRoException() { }
        public VelvoRoException(string message) : base(message) { }
        /// <summary>
        /// These overloads build the message with string.Format, so a format string whose
        /// placeholders don't match args throws FormatException.
        /// </summary>
        public VelvoRoException(string format, params object[] args) : base(string.Format(format, args)) { }
        public VelvoRoException(string message, Exception innerException) : base(message, innerException) { }
        public VelvoRoException(string format, Exception innerException, params object[] args) : base(String.Format(format, args), innerException) { }
        /// <summary>
        /// This is the serialization constructor that lets the exception be deserialized.
        /// </summary>
        protected VelvoRoException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
