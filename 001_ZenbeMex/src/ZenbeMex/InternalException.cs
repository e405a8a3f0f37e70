/*
 * Sealed internal exception that adds no members; each constructor passes its arguments unchanged
 * to InternalExceptionBase.
 */
using System;
using System.Runtime.Serialization;

namespace ZenbeMex
{
    [Serializable]
    internal sealed class InternalException:InternalExceptionBase
    {
        public InternalException()
        {
        }
        public InternalException(string message):base(message)
        {
        }
        public InternalException(string message, Exception innerException):base(message, innerException)
        {
        }
        /// <summary>
        /// Deserialization constructor: forwards the stored serialization data to the base.
        /// </summary>
        protected InternalException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
