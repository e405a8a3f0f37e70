using System;

internal class BitPackingQuantizer : IPaletteSource
{
    /// <summary>
    /// Bit lengths of the color components
    /// </summary>
    private readonly ushort[] componentBits;

    /// <summary>
    /// Palette
    /// </summary>
    private readonly double[] palette;

    /// <summary>
    /// Number of bits in a symbol
    /// </summary>
    private readonly int bitsPerSymbol;

    /// <summary>
    /// The count of bits held in the bit buffer
    /// </summary>
    private int bitCount;

    private int bitBuffer;

    private int bitOffset;

    /// <summary>
    /// Array for encoding symbol
    /// </summary>
    private readonly byte[] symbolBuffer;

    public BitPackingQuantizer(ushort[] colorComponents, double[] palettes)
    {
        // Each component needs its own scale factor, so the two arrays must be the same length.
        if (colorComponents.Length != palettes.Length)
        {
            throw new ArgumentException(StringTable.GetString(1522757200));
        }

        componentBits = colorComponents;
        palette = palettes;

        // Compute the number of bits in one source
        for (int i = 0; i < colorComponents.Length; i++)
        {
            // Total bits per pixel; for example components of 5, 6 and 5 bits give 16.
            bitsPerSymbol += colorComponents[i];
        }

        // Holds one output byte per component and is reused on every call, so a returned array is
        // overwritten by the next call.
        symbolBuffer = new byte[colorComponents.Length];
    }

    /// <summary>
    /// Gets the array of color components bits lengths;
    /// </summary>
    /// <returns></returns>
    public ushort[] GetPalette()
    {
        return componentBits;
    }

    /// <summary>
    /// Resets the state of the internal variables
    /// </summary>
    public virtual void Flush()
    {
        bitCount = 0;
        bitBuffer = 0;
        bitOffset = 0;
    }

    /// <summary>
    /// Finalizes compression, can restore some parts of the <paramref name="source"/> <see cref="System.Array"/>
    /// </summary>
    /// <param name="source">The <see cref="System.Array"/> that must be compressed</param>
    /// <param name="startIndex">The index of the source of the first byte that could be lost during the finalization operation</param>
    /// <returns>Restored source bytes</returns>
    public byte[] Read(byte[] source, ref int startIndex)
    {
        byte[] restored = symbolBuffer;
        // Decodes one more pixel from the bit position left over by the last pass.
        PackBitsInto(restored, source, ref startIndex, bitOffset, 1);
        return restored;
    }

    /// <summary>
    /// Finalizes compression
    /// </summary>
    /// <param name="source">The <see cref="System.Array"/> that must be compressed</param>
    /// <param name="startIndex">The index of the source of the first byte that could be lost during the finalization operation</param>
    /// <param name="twoPower">2^n (1...8)</param>
    /// <param name="nRows">Rows to write</param>
    public virtual void Write(byte[] source, int startIndex, int twoPower, int nRows)
    {
        // Bit position within the last byte after nRows pixels, starting twoPower bits into the
        // first byte; for example 3 rows of 5 bits from offset 2 gives (15 + 2) % 8 = 1.
        bitOffset = (int)((nRows * (long)bitsPerSymbol + twoPower) % 8);
    }

    /// <summary>
    /// When overriden, adds a little value to some place
    /// </summary>
    /// <param name="index"></param>
    /// <returns>
    /// Value to add
    /// </returns>
    protected virtual int GetOffset(int index)
    {
        return 0;
    }

    /// <summary>
    /// When overriden, processes compressed symbol bit by bit
    /// </summary>
    protected virtual void OnValueWritten(int index, byte value)
    {
    }

    /// <summary>
    /// Processes bytes bit by bit
    /// </summary>
    /// <param name="decompressed">The <see cref="System.Array"/> where values are stored</param>
    /// <param name="source">The <see cref="System.Array"/> where values are got</param>
    /// <param name="startIndex">The index value</param>
    /// <param name="twoPower">2^n(1...8)</param>
    /// <param name="nRows">Rows to write</param>
    protected void PackBitsInto(byte[] decompressed, byte[] source, ref int startIndex, int twoPower, int nRows)
    {
        // Mask keeps only the bits at and after the current bit position in the byte; with
        // twoPower 3 it is (1 << 5) - 1 = 0x1F.
        int dx, rowOffset, bitsCount, mask = (1 << 8 - twoPower) - 1;

        // Compute the number of symbols to encode
        rowOffset = (int)(nRows * (long)bitsPerSymbol);

        while (rowOffset > 0)
        {
            // Process pixels in the row
            dx = 0;
            while (dx < componentBits.Length)
            {
                /*
                 * Read bits from all components.
                 * If the inner section has no bits - read them
                 */

                // Color components count
                int ccCount = componentBits[dx];
                while (bitCount < ccCount)
                {
                    // Shifts in the unread bits of the current byte from the most significant end.
                    bitBuffer <<= 8 - twoPower;
                    bitBuffer |= source[startIndex] & mask;
                    // Never takes more bits than remain for the rows, so the last byte can be read
                    // only in part.
                    bitsCount = Math.Min(8 - twoPower, rowOffset);

                    if (twoPower + bitsCount < 8)
                    {
                        // Drops the low bits of a partly read byte so the buffer holds only the
                        // bits counted.
                        bitBuffer >>= 8 - twoPower - bitsCount;
                    }

                    // Increment internal bits count
                    bitCount += bitsCount;

                    // Decrease count of bits left for processing
                    rowOffset -= bitsCount;

                    // Increment bits count processed with accounting current byte offset
                    twoPower += bitsCount;

                    // Once the byte is used up the next one is read from its first bit with a full
                    // mask.
                    if (twoPower == 8)
                    {
                        // Reset to next byte
                        twoPower = 0;
                        mask = 0xFF;

                        // Jump to the next byte in source array
                        startIndex = startIndex + 1;
                    }
                    else
                    {
                        // Set mask with specified set bit in the MSB
                        mask = (1 << 8 - twoPower) - 1;
                    }
                }

                // Compute current byte value
                while (bitCount >= ccCount)
                {
                    // Takes the top ccCount unread bits of the buffer; for example with 8 bits
                    // held and a 5-bit component, the buffer is shifted right by 3 and masked with
                    // 0x1F.
                    int currentValue = bitBuffer >> bitCount - ccCount & (1 << ccCount) - 1;
                    // Scales the raw value by this component's palette factor and rounds to the
                    // nearest integer.
                    currentValue = (int)(palette[dx] * currentValue + 0.5);
                    byte currentByte = (byte)(currentValue + GetOffset(dx));

                    // Write current color component bits values to the temp array
                    OnValueWritten(dx, currentByte);

                    // A null target still calls OnValueWritten, so subclasses can receive values
                    // without an array.
                    if (decompressed != null)
                    {
                        decompressed[dx] = currentByte;
                    }

                    // Jump to next color component
                    dx++;

                    // Decrement bits count processed
                    bitCount -= ccCount;
                    // Stops after the last component so leftover bits stay in the buffer for the
                    // next pixel.
                    if (dx == componentBits.Length)
                    {
                        break;
                    }

                    ccCount = componentBits[dx];
                }
            }
        }

        // Saves the bit position so a later call resumes mid-byte.
        bitOffset = twoPower;
    }
}
