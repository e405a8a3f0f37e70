/*
 * An internal exception deriving from DocumentStateException, built from a message with an
 * optional inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal sealed class CodecException : DocumentStateException
    {
        // Methods
        public CodecException(String message) : base(message) { }
        public CodecException(String message, System.Exception innerException) : base(message, innerException) { }
    }
