/*
 * Carries failures from service calls made through Client<T>, formatting messages from arguments
 * and keeping the caught exception as inner.
 */
using System;
using System.Runtime.Serialization;

namespace SYRATO.WcfClientFactory
{
    [Serializable]
    public class WcfClientFactoryException : Exception
    {
        public WcfClientFactoryException() : base()
        {
        }

        public WcfClientFactoryException(string message) : base(message)
        {
        }

        /// <summary>
        /// Message comes from string.Format, so unbalanced braces in format throw FormatException.
        /// </summary>
        public WcfClientFactoryException(string format, params object[] args) : base(string.Format(format, args))
        {
        }

        public WcfClientFactoryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by Client&lt;T&gt;.Execute with the service type name filling {0}.
        /// </summary>
        public WcfClientFactoryException(string format, Exception innerException, params object[] args)
            : base(string.Format(format, args), innerException)
        {
        }

        protected WcfClientFactoryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
