/*
 * Holds the three fields of a GIF Graphic Control Extension (delay, packed flags byte and
 * transparent color index) and writes them out as that extension's byte sequence. The packed byte
 * carries the transparency flag in bit 0, the user-input flag in bit 1 and the disposal method in
 * bits 2 to 4. The typed getters and setters read and rewrite those bits inside the one stored
 * byte, so packed and typed access always agree. Every setter calls base.d(true) only when the
 * stored value actually changes. nxiFd emits the fields in the order the format fixes.
 */
using System;
using System.Linq;
using System.Text;

/// <summary>
/// GIF graphic extension
/// </summary>
[ArrayLayout(ClassKind.Sequential)]
internal sealed class GraphicControlBlock : ExtensionBlock
{
    /// <summary>
    /// Delay time
    /// </summary>
    [Length]
    private ushort delayTime;

    /// <summary>
    /// Packed fields
    /// </summary>
    [Length]
    private byte packedFields;

    /// <summary>
    /// Transparent color index
    /// </summary>
    [Length]
    private byte transparentColorIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphicControlBlock"/> class.
    /// </summary>
    public GraphicControlBlock()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphicControlBlock"/> class.
    /// </summary>
    /// <param name="packedFields">The packed fields.</param>
    /// <param name="delayTime">The delay time.</param>
    /// <param name="transparentColorIndex">Index of the transparent color.</param>
    public GraphicControlBlock(byte packedFields, ushort delayTime, byte transparentColorIndex)
    {
        // The packed byte is stored as given, with no range check, so any reserved bits 5 to 7 it
        // carries are kept and later written out unchanged.
        this.packedFields = packedFields;
        this.delayTime = delayTime;
        this.transparentColorIndex = transparentColorIndex;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphicControlBlock"/> class.
    /// </summary>
    /// <param name="delayTime">The delay time.</param>
    /// <param name="transparency">if set to <c>true</c> [transparency].</param>
    /// <param name="transparentColorIndex">Index of the transparent color.</param>
    /// <param name="userInput">if set to <c>true</c> [user input].</param>
    /// <param name="disposalMethod">The disposal method.</param>
    public GraphicControlBlock(ushort delayTime, bool transparency, byte transparentColorIndex, bool userInput, DisposalMethod disposalMethod)
    {
        // CreatePackedFields throws ArgumentOutOfRangeException for a disposal method above 7, and
        // it does so before any field is assigned.
        this.packedFields = GraphicControlBlock.CreatePackedFields(transparency, userInput, disposalMethod);
        this.delayTime = delayTime;
        this.transparentColorIndex = transparentColorIndex;
    }

    /// <summary>
    /// Gets the delay time.
    /// </summary>
    /// <value>
    /// The delay time.
    /// </value>
    public ushort GetDelayTime()
    {
        return this.delayTime;
    }

    /// <summary>
    /// Sets the delay time.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetDelayTime(ushort value)
    {
        // Comparing first means base.d(true) runs only on a real change; setting the same delay
        // twice calls it once.
        if (this.delayTime != value)
        {
            this.delayTime = value;
            base.d(true);
        }
    }

    /// <summary>
    /// Gets the packed fields.
    /// </summary>
    /// <value>
    /// The packed fields.
    /// </value>
    public byte GetPackedFields()
    {
        return this.packedFields;
    }

    /// <summary>
    /// Sets the packed fields.
    /// </summary>
    /// <value>
    /// The packed fields.
    /// </value>
    public void SetPackedFields(byte packedFields)
    {
        if (this.packedFields != packedFields)
        {
            this.packedFields = packedFields;
            base.d(true);
        }
    }

    /// <summary>
    /// Gets the index of the transparent color.
    /// </summary>
    /// <value>
    /// The index of the transparent color.
    /// </value>
    public byte GetTransparentColorIndex()
    {
        return this.transparentColorIndex;
    }

    /// <summary>
    /// Sets the index of the transparent color.
    /// </summary>
    /// <value>
    /// The index of the transparent color.
    /// </value>
    public void SetTransparentColorIndex(byte value)
    {
        if (value != this.transparentColorIndex)
        {
            this.transparentColorIndex = value;
            base.d(true);
        }
    }

    /// <summary>
    /// Gets the disposal method.
    /// </summary>
    public DisposalMethod GetDisposalMethod()
    {
        // Mask 28 (binary 00011100) isolates bits 2 to 4; for packed byte 13 (binary 1101) the
        // result is (13 & 28) >> 2 = 3.
        return (DisposalMethod)((this.packedFields & 28) >> 2);
    }

    /// <summary>
    /// Sets the disposal method.
    /// </summary>
    public void SetDisposalMethod(DisposalMethod method)
    {
        byte flag = (byte)method;
        // The disposal method occupies three bits, so only 0 to 7 fit; larger values would spill
        // into the reserved bits.
        if (flag > 7)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822684), ResourceCache.Lookup(596822659));
        }
        // Mask 227 (binary 11100011) clears the old disposal bits but keeps both flags and bits 5
        // to 7; e.g. packed 13 with method 1 gives (13 & 227) | (1 << 2) = 1 | 4 = 5.
        byte num = (byte)(this.packedFields & 227);
        num = (byte)(num | (byte)(flag << 2));

        if (this.packedFields != num)
        {
            this.packedFields = num;
            base.d(true);
        }
    }

    /// <summary>
    /// Gets a value indicating whether [user input].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [user input]; otherwise, <c>false</c>.
    /// </value>
    public bool GetUserInput()
    {
        // Bit 1 holds the user-input flag; any nonzero result means it is set.
        return (this.packedFields & 2) > 0;
    }

    /// <summary>
    /// Sets a value indicating whether [user input].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [user input]; otherwise, <c>false</c>.
    /// </value>
    public void SetUserInput(bool value)
    {
        byte num = this.packedFields;
        if (value)
        {
            num |= 2;
        }
        else
        {
            // Mask 253 clears only bit 1, leaving the transparency and disposal bits intact.
            num = (byte)(num & 253);
        }
        if (this.packedFields != num)
        {
            this.packedFields = num;
            base.d(true);
        }
    }

    /// <summary>
    /// Gets a value indicating whether [transparency].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [transparency]; otherwise, <c>false</c>.
    /// </value>
    public bool GetTransparency()
    {
        // Bit 0 holds the transparency flag; nxiFd writes transparentColorIndex whether or not
        // this bit is set.
        return (this.packedFields & 1) > 0;
    }

    /// <summary>
    /// Sets a value indicating whether [transparency].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [transparency]; otherwise, <c>false</c>.
    /// </value>
    public void SetTransparency(bool value)
    {
        byte num = this.packedFields;
        if (value)
        {
            num |= 1;
        }
        else
        {
            // Mask 254 clears only bit 0.
            num = (byte)(num & 254);
        }
        if (this.packedFields != num)
        {
            this.packedFields = num;
            base.d(true);
        }
    }

    /// <summary>
    /// Creates the packed fields.
    /// </summary>
    /// <param name="transparency">if set to <c>true</c> [transparency].</param>
    /// <param name="userInput">if set to <c>true</c> [user input].</param>
    /// <param name="method">The disposal method.</param>
    /// <returns>Packed fields byte.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">DisposalMethod</exception>
    public static byte CreatePackedFields(bool transparency, bool userInput, DisposalMethod method)
    {
        // Starts from zero, so reserved bits 5 to 7 are always clear; e.g. transparency on, user
        // input off and method 2 give 1 | (2 << 2) = 9.
        byte num = 0;
        if (transparency)
        {
            num = 1;
        }
        if (userInput)
        {
            num = (byte)(num | 2);
        }
        byte flag = (byte)method;
        if (flag > 7)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822763), ResourceCache.Lookup(596822750));
        }
        num = (byte)(num | (byte)(flag << 2));
        return num;
    }

    /// <summary>
    /// Saves the specified data stream.
    /// </summary>
    /// <param name="stream">The data stream.</param>
    /// <exception cref="System.ArgumentNullException">dataStream</exception>
    public override void nxiFd(System.IO.Stream stream)
    {
        // A null stream is rejected before any byte is written, so no partial block is ever
        // emitted.
        if (stream == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596822572));
        }

        // 33 and 249 are the GIF extension introducer and the graphic control label that open this
        // block.
        stream.WriteByte(33);
        stream.WriteByte(249);
        // The value 4 counts the packed byte, the two delay bytes and the index byte that follow.
        stream.WriteByte(4); //NOTE: block size
        stream.WriteByte(this.packedFields);
        // BitConverter yields the host's byte order; on little-endian hosts this is the
        // low-byte-first order of the GIF delay field, e.g. a delay of 300 becomes 44 then 1.
        byte[] bytes = System.BitConverter.GetBytes(this.delayTime);
        stream.Write(bytes, 0, bytes.Length);
        stream.WriteByte(this.transparentColorIndex);
        // A zero-length sub-block ends the extension.
        stream.WriteByte(0);
    }
}
