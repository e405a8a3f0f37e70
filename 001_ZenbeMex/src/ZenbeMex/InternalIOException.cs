/*
 * Sealed internal IOException subtype with no members of its own, so any catch of IOException also
 * catches it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace ZenbeMex
{
    [Serializable]
    internal sealed class InternalIOException:IOException
    {
        public InternalIOException()
        {
        }
        public InternalIOException(string message):base(message)
        {
        }
        public InternalIOException(string message, Exception innerException):base(message, innerException)
        {
        }
        /// <summary>
        /// Rebuilds the exception from serialized data, via IOException.
        /// </summary>
        protected InternalIOException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
