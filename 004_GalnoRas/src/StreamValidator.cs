using System;
using System.IO;

/// <summary>
/// Validation helpers for content streams
/// </summary>
internal static class StreamValidator
{
    /// <summary>
    /// Validates a content stream 
    /// </summary>
    /// <param name="binaryContent">The stream to check.</param>
    /// <param name="checkPosition">Whether the stream must be non-empty and positioned before its last byte.</param>
    internal static void Validate(Stream binaryContent, bool checkPosition)
    {
        // Stream.Null is rejected the same way as a null reference.
        if (binaryContent == null || binaryContent == Stream.Null)
            throw new ArgumentNullException("binaryContent");
        if (!binaryContent.CanRead)
            throw new ArgumentException("Stream should be readable", "binaryContent");
        if (!binaryContent.CanSeek)
            throw new ArgumentException("Stream should be seakable", "binaryContent");


        if (checkPosition)
        {
            if (binaryContent.Length < 1)
                throw new ArgumentException("Stream length cannot be a zero", "binaryContent");
            // At least two bytes must remain from the position. With length 10, positions 0 to 8
            // pass, and a one-byte stream always fails.
            if (binaryContent.Position >= binaryContent.Length - 1)
                throw new ArgumentException("Stream position points to the last byte", "binaryContent");
        }
    }
}
