/// <summary>
/// Copies a payload stream into an int array and checks its bytes against secondary state.
/// </summary>
internal sealed class StreamVerifier
{
    internal StreamVerifier(ChannelEncoder iisea)
    {
        EncodedStream = iisea;
    }

    internal int[] ReadVerifiedValues(uint headerSize, uint trailerSize)
    {
        var buildEncodedArray = new int[EncodedStream.GetPayloadStream().Length];

        // Slot 0 starts as header plus trailer size but is overwritten by byte 0 when the payload
        // is read.
        buildEncodedArray[0] = (int)(headerSize + trailerSize);

        if (EncodedStream.GetPayloadStream().Length > 0 && EncodedStream.GetPayloadStream().CanRead)
        {
            // Only the first length/2 + 1 bytes are checked and copied; a 10-byte payload gives 6.
            int byteRepresentationLength = (int)EncodedStream.GetPayloadStream().Length / 2 + 1;
            byte[] encodedAsByte = EncodedStream.GetPayloadStream().ToArray();
            for (int i = 0; i < byteRepresentationLength; i++) // Converting byte[] into int[] here
            {
                if (encodedAsByte[i] != (byte)EncodedStream.GetSecondaryState().eld()[i])
                {
                    // A mismatch only records error 150 and the loop goes on.
                    RuntimeState.SetLastError(150);
                }

                // Saving the value.
                buildEncodedArray[i] = encodedAsByte[i];
            }

            RuntimeState.SetStrict(false);
        }

        return buildEncodedArray;
    }

    /// <summary>
    /// Passed encoded stream.
    /// </summary>
    internal ChannelEncoder GetSource()
    {
        return EncodedStream;
    }

    internal void SetSource(ChannelEncoder value)
    {
        EncodedStream = value;
    }

    private ChannelEncoder EncodedStream;
}
