/// <summary>
/// A RenderException2 subtype with four constructors, each passing its arguments unchanged to the
/// base, including the serialization one.
/// </summary>
internal sealed class ProcessingFailureException : RenderException2
   { 
   public ProcessingFailureException() : base() { }
   public ProcessingFailureException(string message) : base(message) { }
   public ProcessingFailureException(string message, System.Exception inner) : base(message, inner) { }
   public ProcessingFailureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { } 
   }
