/// <summary>
/// Turns failed checks into exceptions: corruption checks throw CorruptDataException and
/// unsupported-feature checks throw UnsupportedFeatureException, each carrying the caller's
/// message.
/// </summary>
internal static class ValidationHelper
{
    internal static void ThrowIfCorrupt(bool condition, string message)
    {
        if (condition)
        {
            ValidationHelper.ThrowCorrupt(message);
        }
    }

    internal static void ThrowIfCorruptRange(byte[] buffer, int offset, int length, string message)
    {
        // With a 10-byte buffer and length 4, offset 6 passes (bytes 6 to 9) and offset 7 throws.
        if (offset > buffer.Length - length)
        {
            ValidationHelper.ThrowCorrupt(message);
        }
    }

    internal static void ThrowIfUnsupported(bool condition, string message)
    {
        if (condition)
        {
            ValidationHelper.ThrowUnsupported(message);
        }
    }

    internal static void ThrowIfUnsupportedRange(byte[] buffer, int offset, int length, string message)
    {
        // Same bound as ThrowIfCorruptRange, but the failure is reported as an unsupported
        // feature.
        if (offset > buffer.Length - length)
        {
            ValidationHelper.ThrowUnsupported(message);
        }
    }

    internal static void ThrowCorrupt(string message)
    {
        throw new CorruptDataException(message);
    }

    internal static void ThrowUnsupported(string message)
    {
        throw new UnsupportedFeatureException(message);
    }
}
