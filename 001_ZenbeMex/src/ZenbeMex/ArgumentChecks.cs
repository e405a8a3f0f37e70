/*
 * Guard helpers that throw when a condition holds or a buffer range overruns. The Cipher variants
 * raise CipherException and the General variants raise vqv.
 */
using System.Diagnostics;

#nullable disable
namespace ZenbeMex
{
  internal static class ArgumentChecks
  {
    [DebuggerStepThrough]
    internal static void FailCipher(bool condition, string message)
    {
      // This throws only when condition is true, so callers pass the failure test rather than the
      // success test.
      if (!condition)
        return;
      ArgumentChecks.FailCipher(message);
    }

    [DebuggerStepThrough]
    internal static void FailCipher(byte[] buffer, int offset, int count, string message)
    {
      // This passes when the count bytes starting at offset fit within the buffer. For example,
      // with length 10, offset 8 and count 4, 8 exceeds 6, so it throws.
      if (offset <= buffer.Length - count)
        return;
      ArgumentChecks.FailCipher(message);
    }

    [DebuggerStepThrough]
    internal static void FailGeneral(bool condition, string message)
    {
      if (!condition)
        return;
      ArgumentChecks.FailGeneral(message);
    }

    [DebuggerStepThrough]
    internal static void FailGeneral(byte[] buffer, int offset, int count, string message)
    {
      if (offset <= buffer.Length - count)
        return;
      ArgumentChecks.FailGeneral(message);
    }

    [DebuggerStepThrough]
    internal static void FailCipher(string message) => throw new CipherException(message);

    [DebuggerStepThrough]
    internal static void FailGeneral(string message) => throw new vqv(message);
  }
}
