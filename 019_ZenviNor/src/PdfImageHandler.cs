using ZenviNor;

/// <summary>
/// Detects PDF data by its signature.
/// </summary>
internal sealed class PdfImageHandler : IImageLoader2
{
    /// <summary>
    /// Determines whether the specified data can be loaded.
    /// </summary>
    /// <param name="streamContainer">The source stream container.</param>
    /// <param name="loadOptions">The options.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can read the specified data; otherwise, <c>false</c>.
    /// </returns>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        // Always reads from the start, whatever the stream position was.
        streamContainer.SeekBegin();
        byte[] buffer = new byte[5];
        // Streams shorter than five bytes are rejected without reading further.
        if (streamContainer.Stream.Read(buffer, 0, buffer.Length) < buffer.Length)
        {
            return false;
        }

        string result = new System.Text.ASCIIEncoding().GetString(buffer);
        if (buffer[0] == '%')
        {
            if (buffer[1] == 'P' && buffer[2] == 'D' && buffer[3] == 'F')
            {
                // The first four bytes are checked directly before the fuller prefix comparison.
                return result.StartsWith(ResourceStrings2.GetString(-923417972));
            }
        }

        return false;
    }
}
