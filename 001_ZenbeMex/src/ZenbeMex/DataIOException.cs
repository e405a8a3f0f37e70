/*
 * Exception type derived from IOException that adds nothing beyond the two base constructors it
 * forwards to.
 */
using System;
using System.IO;

namespace ZenbeMex
{
    internal sealed class DataIOException : IOException
    {
        public DataIOException(string message)
            : base(message)
        {
        }

        public DataIOException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
