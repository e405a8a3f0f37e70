using System;

// Checks that a cipher's input holds the bytes to be read and its output has room for the bytes to be written; the files
// call the same two checks under several names.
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

    internal static void sen(bool condition, string message) => ThrowIf(condition, message);

    internal static void sen(byte[] buffer, int offset, int length, string message) => CheckInputLength(buffer, offset, length, message);

    internal static void CheckInput(byte[] buffer, int offset, int length, string message) => CheckInputLength(buffer, offset, length, message);

    internal static void CheckInputBuffer(byte[] buffer, int offset, int length, string message) => CheckInputLength(buffer, offset, length, message);

    internal static void arye(byte[] buffer, int offset, int length, string message) => CheckInputLength(buffer, offset, length, message);

    internal static void seo(byte[] buffer, int offset, int length, string message) => CheckOutputLength(buffer, offset, length, message);

    internal static void CheckOutput(byte[] buffer, int offset, int length, string message) => CheckOutputLength(buffer, offset, length, message);

    internal static void CheckOutputBuffer(byte[] buffer, int offset, int length, string message) => CheckOutputLength(buffer, offset, length, message);

    internal static void aryf(byte[] buffer, int offset, int length, string message) => CheckOutputLength(buffer, offset, length, message);
}
