/*
 * Distinct IOException type that callers can catch on its own; the message is optional.
 */
using System.IO;

internal sealed class DecodeException : IOException {
   public DecodeException() {
   }

   public DecodeException(string message) : base(message) {
   }
}
