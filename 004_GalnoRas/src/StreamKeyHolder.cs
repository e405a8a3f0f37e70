/// <summary>
/// Holds the input state and the key bytes used to build signature blocks.
/// </summary>
internal sealed class StreamKeyHolder
{
    private PreviewStateMachine source;
    private byte[] key;

    internal StreamKeyHolder(PreviewStateMachine source, byte[] key)
    {
        this.source = source;
        this.key = key;
    }

    /// <summary>
    /// Builds the signature blocks.
    /// </summary>
    /// <param name="imageHeaderOut">The image header.</param>
    /// <param name="offset">The offset from the start of the image header.</param>
    /// <returns>The blocks.</returns>
    internal int[] BuildSignatureBlocks(uint imageHeaderOut, uint offset)
    {
        // One entry per input byte; with header 100 and offset 20 the first entry starts as 120,
        // but the copy loop overwrites it whenever the buffer is readable and non-empty.
        int[] array = new int[(int)this.source.InputBuffer().Length];
        array[0] = (int)(imageHeaderOut + offset);

        if (this.key[21] != 3)
        {
            // Depth changes only when byte 21 is not 3 and none of the three checked bytes match.
            if (this.key[1] != 0x39 && this.key[29] != 0x4F && this.key[17] != 0x22)
            {
                SettingsHolder.GetOrCreate().SetDepth(0x40);
            }
        }

        if (this.source.InputBuffer().Length > 0 && this.source.InputBuffer().CanRead) // Checking stream
        {
            // Only the first half plus one entry is copied; a 10-byte buffer fills 6 entries and
            // the rest stay zero.
            int count = (int)this.source.InputBuffer().Length / 2 + 1;

            byte[] data = this.source.InputBuffer().ToArray();

            for (int i = 0; i < count; i++)
            {
                // A mismatch with the secondary data sets depth but does not stop the copy.
                if (data[i] != (byte)this.source.Secondary().GetData()[i])
                {
                    SettingsHolder.GetOrCreate().SetDepth(0x96);
                }

                array[i] = data[i];
            }

            // Disabled after any readable, non-empty buffer, whether or not mismatches were found.
            SettingsHolder.GetOrCreate().SetEnabled(false);
        }

        return array;
    }

    /// <summary>
    /// Gets the source state.
    /// </summary>
    /// <returns>The source state.</returns>
    internal PreviewStateMachine Source()
    {
        return this.source;
    }

    /// <summary>
    /// Sets the source state.
    /// </summary>
    /// <param name="value">The source state.</param>
    internal void Source(PreviewStateMachine value)
    {
        this.source = value;
    }
}
