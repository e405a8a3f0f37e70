/*
 * Exception type derived from AppException2 with the four usual constructors, each handing its
 * message, inner exception or serialization data unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

    internal sealed class DataFormatException : AppException2
    {
      public DataFormatException() { }
      public DataFormatException(string message) : base(message) { }
      public DataFormatException(string message, System.Exception innerException) : base(message, innerException) { }
      protected DataFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
