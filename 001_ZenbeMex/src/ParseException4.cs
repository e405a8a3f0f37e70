/*
 * Exception type that only forwards the no-argument, message, and message-with-inner-exception
 * constructors to ExceptionBase2.
 */
using System;

internal sealed class ParseException4 : ExceptionBase2
{
   public ParseException4() : base()
   {
   }

   public ParseException4(string message) : base(message)
   {
   }

   public ParseException4(string message, Exception innerException) : base(message, innerException)
   {
   }
}
