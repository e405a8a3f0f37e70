using System;

// Checks that a cipher's input holds the bytes to be read and its output has room for the bytes to be written.
internal static class ArgumentGuard
{
    internal static void ThrowIf(bool condition, string message)
    {
        if (condition)
            throw new ArgumentException(message);
    }

    internal static void CheckInputLength(byte[] buffer, int offset, int length, string message)
    {
        ThrowIf(offset > buffer.Length - length, message);
    }

    internal static void CheckOutputLength(byte[] buffer, int offset, int length, string message)
    {
        ThrowIf(offset > buffer.Length - length, message);
    }
}
