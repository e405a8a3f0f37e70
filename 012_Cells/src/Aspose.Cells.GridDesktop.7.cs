/// <summary>
/// Holds several internal helpers: a counter-mode random bit generator built on a block cipher, a
/// visitor base for element groups, a brush factory for fills, a table of byte-array entries that
/// start with a 24-bit integer, a bounds snapshot, and a chart flags record. In the generator, the
/// constructor checks strength and entropy, and Instantiate derives a seed and runs Update to set
/// the key and counter. Process then emits encrypted counter blocks and runs Update again, while
/// Reseed and SetKey mix fresh entropy back in. The key, counter and reseed count fields change on
/// every call and have no locking, so one instance must not serve overlapping callers. The other
/// types share no state beyond their own fields and the brush helpers they create.
/// </summary>
internal sealed class CounterModeCipher3 : Generator
{
    private readonly EntropyOptions entropySource;
    private readonly IStreamTransform engine;
    private readonly int keySizeInBits;
    private readonly int seedLength;
    private readonly int securityStrength;
    private byte[] key;
    private byte[] counter;
    /// <summary>
    /// Set to 1 on instantiation and on every reseed, and raised by one after each Process call;
    /// Process refuses to generate once it passes the limit for its cipher family.
    /// </summary>
    private long reseedCounter;
    /// <summary>
    /// Chosen once from the engine's name; it selects the request and reseed limits and whether
    /// ExpandKey spreads keys over parity bytes.
    /// </summary>
    private bool isTdea;
    /// <summary>
    /// Reseed limits checked in Process: 2147483648 is 2^31 for the Tdea path and 140737488355328
    /// is 2^47 otherwise.
    /// </summary>
    private static readonly long tdeaReseedMax = 2147483648L;
    private static readonly long aesReseedMax = 140737488355328L;
    /// <summary>
    /// Per-call output limits in bits; Process divides them by 8, giving 512 bytes for the Tdea
    /// path and 32768 bytes otherwise.
    /// </summary>
    private static readonly int tdeaMaxBitsRequest = 4096;
    private static readonly int aesMaxBitsRequest = 262144;
    /// <summary>
    /// Fixed key material whose first keySizeInBits/8 bytes key the first stage of DeriveSeed, so
    /// it must be at least that long.
    /// </summary>
    private static readonly byte[] keyBits = ByteEncoder2.Decode(StringPool.Lookup(-188370255));
    /// <summary>
    /// Validates before any field is set: a strength above 256, above what GetMaxSecurityStrength
    /// allows for this engine and key size, or above the entropy source's stated size throws
    /// ArgumentException. For example, a 168-bit key on the Tdea engine allows at most 112.
    /// </summary>
    public CounterModeCipher3(IStreamTransform engine, int keySizeInBits, int securityStrength, EntropyOptions entropySource, byte[] personalization, byte[] nonce)
    {
        if (securityStrength > 256)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188370021));
        }
        if (GetMaxSecurityStrength(engine, keySizeInBits) < securityStrength)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188370391));
        }
        if (entropySource.GetEntropySize() < securityStrength)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188370183));
        }
        this.entropySource = entropySource;
        this.engine = engine;
        this.keySizeInBits = keySizeInBits;
        this.securityStrength = securityStrength;
        // Seed length in bits is the key size plus one block; a 256-bit key with a 16-byte block
        // gives 256 + 128 = 384.
        this.seedLength = keySizeInBits + engine.GetPosition() * 8;
        this.isTdea = this.IsTdeaEngine(engine);
        // Entropy is drawn here once and combined with the nonce and personalization to form the
        // first state.
        byte[] entropy = this.GetEntropyInput();
        this.Instantiate(entropy, nonce, personalization);
    }

    /// <summary>
    /// Key and counter start as zero arrays, sized from the key bits rounded up to whole bytes and
    /// from the block size. Update then mixes the derived seed into them, and the reseed count
    /// starts at 1.
    /// </summary>
    private void Instantiate(byte[] entropy, byte[] nonce, byte[] personalization)
    {
        byte[] seedMaterial = ByteUtil.ConcatAll(new byte[][] { entropy, nonce, personalization });
        byte[] seed = this.DeriveSeed(seedMaterial, this.seedLength);
        int blockSize = this.engine.GetPosition();
        this.key = new byte[(this.keySizeInBits + 7) / 8];
        this.counter = new byte[blockSize];
        this.Update(seed, this.key, this.counter);
        this.reseedCounter = 1L;
    }

    /// <summary>
    /// Advances the state in place. It keys the engine with updateKey and encrypts successively
    /// incremented counter values until the keystream covers providedData. That keystream is XORed
    /// with providedData, and the result is split into new key bytes followed by new counter bytes.
    /// Callers pass the key and counter fields themselves, so both are replaced on return.
    /// </summary>
    private void Update(byte[] providedData, byte[] updateKey, byte[] updateCounter)
    {
        byte[] temp = new byte[providedData.Length];
        byte[] block = new byte[this.engine.GetPosition()];
        int i = 0;
        int blockSize = this.engine.GetPosition();
        // The engine is rekeyed here because DeriveSeed and Bcc leave it keyed with other keys.
        this.engine.Initialize(true, new KeyBytes(this.ExpandKey(updateKey)));
        while (i * blockSize < providedData.Length)
        {
            this.Increment(updateCounter);
            this.engine.TransformBlock(updateCounter, 0, block, 0);
            // The last block is trimmed: with 40 bytes of data and 16-byte blocks, the third pass
            // copies only 8 bytes.
            int count = temp.Length - i * blockSize > blockSize ? blockSize : temp.Length - i * blockSize;
            System.Array.Copy(block, 0, temp, i * blockSize, count);
            i++;
        }
        this.Xor(temp, providedData, temp, 0);
        System.Array.Copy(temp, 0, updateKey, 0, updateKey.Length);
        System.Array.Copy(temp, updateKey.Length, updateCounter, 0, updateCounter.Length);
    }

    /// <summary>
    /// Concatenates fresh entropy with the additional input and runs it through DeriveSeed. The
    /// result is mixed into the key and counter, and the reseed count is reset so Process accepts
    /// requests again.
    /// </summary>
    private void Reseed(byte[] additionalInput)
    {
        byte[] seedMaterial = ByteUtil.Concat(this.GetEntropyInput(), additionalInput);
        seedMaterial = this.DeriveSeed(seedMaterial, this.seedLength);
        this.Update(seedMaterial, this.key, this.counter);
        this.reseedCounter = 1L;
    }

    /// <summary>
    /// Writes left[i] ^ right[rightOffset + i] for each index of output, so both inputs must cover
    /// output.Length bytes from their offsets. Output may be the same array as an input, as in
    /// Update.
    /// </summary>
    private void Xor(byte[] output, byte[] left, byte[] right, int rightOffset)
    {
        for (int i = 0; i < output.Length; i++)
        {
            output[i] = (byte)(left[i] ^ right[rightOffset + i]);
        }
    }

    /// <summary>
    /// Adds one to the array as a big-endian unsigned number, carrying leftward from the last byte.
    /// {0x00, 0xFF} becomes {0x01, 0x00}, and an all-0xFF array wraps to all zeros.
    /// </summary>
    private void Increment(byte[] value)
    {
        uint carry = 1u;
        int i = value.Length;
        while (--i >= 0)
        {
            carry += (uint)value[i];
            value[i] = (byte)carry;
            carry >>= 8;
        }
    }

    /// <summary>
    /// Rejects entropy shorter than the strength rounded up to bytes, so a strength of 112 bits
    /// needs at least 14 bytes.
    /// </summary>
    private byte[] GetEntropyInput()
    {
        byte[] entropy = this.entropySource.GetEntropy();
        int length = entropy.Length;
        if (length < (this.securityStrength + 7) / 8)
        {
            throw new System.InvalidOperationException(StringPool.Lookup(-188369538));
        }
        return entropy;
    }

    /// <summary>
    /// Derives seed bytes from input in two stages. First, chained encryption (Bcc) over a
    /// length-prefixed, padded copy of input, under the fixed keyBits key, yields a new key and a
    /// starting block. Then that block is encrypted repeatedly under the new key to fill the
    /// result.
    /// </summary>
    private byte[] DeriveSeed(byte[] input, int bitLength)
    {
        int blockSize = this.engine.GetPosition();
        int i;
        byte[] temp;
        byte[] keyPart;
        byte[] padded;
        byte[] block;
        int inputLength = input.Length;
        byte[] chained;
        byte[] iv;
        int byteLength = bitLength / 8;
        // The layout is the input length (4 bytes), the requested byte length (4 bytes), the
        // input, a 0x80 marker, then zeros up to a block multiple. For example, 32 input bytes
        // with 16-byte blocks need 41 bytes, rounded up to 48.
        padded = new byte[(8 + inputLength + 1 + blockSize - 1) / blockSize * blockSize];
        this.WriteBigEndian(padded, inputLength, 0);
        this.WriteBigEndian(padded, byteLength, 4);
        System.Array.Copy(input, 0, padded, 8, inputLength);
        padded[8 + inputLength] = 128;
        temp = new byte[this.keySizeInBits / 8 + blockSize];
        chained = new byte[blockSize];
        iv = new byte[blockSize];
        i = 0;
        keyPart = new byte[this.keySizeInBits / 8];
        System.Array.Copy(keyBits, 0, keyPart, 0, keyPart.Length);
        // Runs until there is a key plus one block of material. A 128-bit key with 16-byte blocks
        // gives two passes, each Bcc starting from a different big-endian counter i in the IV.
        while (i * blockSize * 8 < this.keySizeInBits + blockSize * 8)
        {
            this.WriteBigEndian(iv, i, 0);
            this.Bcc(chained, keyPart, iv, padded);
            int count = temp.Length - i * blockSize > blockSize ? blockSize : temp.Length - i * blockSize;
            System.Array.Copy(chained, 0, temp, i * blockSize, count);
            i++;
        }
        block = new byte[blockSize];
        // The first key-length bytes become the second-stage key, and the next block becomes the
        // starting block.
        System.Array.Copy(temp, 0, keyPart, 0, keyPart.Length);
        System.Array.Copy(temp, keyPart.Length, block, 0, block.Length);
        temp = new byte[bitLength / 2];
        i = 0;
        this.engine.Initialize(true, new KeyBytes(this.ExpandKey(keyPart)));
        while (i * blockSize < temp.Length)
        {
            // Each pass encrypts the block in place, so every output block chains from the
            // previous one.
            this.engine.TransformBlock(block, 0, block, 0);
            int remaining = temp.Length - i * blockSize > blockSize ? blockSize : temp.Length - i * blockSize;
            System.Array.Copy(block, 0, temp, i * blockSize, remaining);
            i++;
        }
        return temp;
    }

    /// <summary>
    /// Chains encryptions in CBC-MAC style: it encrypts iv first, then XORs each whole block of
    /// data with the current chaining value and encrypts the result. The final chaining value is
    /// copied to output, so output must not be longer than one block. Trailing bytes beyond the
    /// last whole block are ignored, which DeriveSeed avoids by padding.
    /// </summary>
    private void Bcc(byte[] output, byte[] bccKey, byte[] iv, byte[] data)
    {
        int blockSize = this.engine.GetPosition();
        byte[] chaining = new byte[blockSize];
        int i;
        byte[] input;
        int blockCount = data.Length / blockSize;
        input = new byte[blockSize];
        this.engine.Initialize(true, new KeyBytes(this.ExpandKey(bccKey)));
        this.engine.TransformBlock(iv, 0, chaining, 0);
        for (i = 0; i < blockCount; i++)
        {
            this.Xor(input, chaining, data, i * blockSize);
            this.engine.TransformBlock(input, 0, chaining, 0);
        }
        System.Array.Copy(chaining, 0, output, 0, output.Length);
    }

    /// <summary>
    /// Stores value in four bytes, big-endian: 258 becomes 00 00 01 02.
    /// </summary>
    private void WriteBigEndian(byte[] buffer, int value, int offset)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    /// <summary>
    /// Block size in bits, taken from the counter's byte length, which the constructor sets through
    /// Instantiate.
    /// </summary>
    public int BlockSize()
    {
        return this.counter.Length * 8;
    }

    /// <summary>
    /// Fills output and returns its length in bits. It returns -1 when the reseed count has passed
    /// its family's limit; the caller must then call SetKey before generating again. A request that
    /// fails the IsLongerThan check against the family's byte limit throws ArgumentException
    /// instead.
    /// </summary>
    public int Process(byte[] output, byte[] additionalInput, bool predictionResistant)
    {
        if (this.isTdea)
        {
            if (this.reseedCounter > tdeaReseedMax)
            {
                return -1;
            }
            if (CipherKeySizes.IsLongerThan(output, tdeaMaxBitsRequest / 8))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188369612) + tdeaMaxBitsRequest.ToString(), StringPool.Lookup(-188369637));
            }
        }
        else
        {
            if (this.reseedCounter > aesReseedMax)
            {
                return -1;
            }
            if (CipherKeySizes.IsLongerThan(output, aesMaxBitsRequest / 8))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188369612) + aesMaxBitsRequest.ToString(), StringPool.Lookup(-188369428));
            }
        }
        // With prediction resistance, the additional input is consumed by Reseed and then cleared
        // so it is not mixed in a second time.
        if (predictionResistant)
        {
            this.Reseed(additionalInput);
            additionalInput = null;
        }
        // Additional input is derived and mixed in before generation; without it, a zero array is
        // used for the Update after generation.
        if (additionalInput != null)
        {
            additionalInput = this.DeriveSeed(additionalInput, this.seedLength);
            this.Update(additionalInput, this.key, this.counter);
        }
        else
        {
            additionalInput = new byte[this.seedLength];
        }
        byte[] block = new byte[this.counter.Length];
        this.engine.Initialize(true, new KeyBytes(this.ExpandKey(this.key)));
        // Loops one past the whole-block count so a partial tail is covered; when output is an
        // exact multiple of the block size, the last pass has count 0 and writes nothing. For 40
        // bytes and 16-byte blocks it writes 16, 16, then 8 bytes.
        for (int i = 0; i <= output.Length / block.Length; i++)
        {
            int count = output.Length - i * block.Length > block.Length ? block.Length : output.Length - i * this.counter.Length;
            if (count != 0)
            {
                this.Increment(this.counter);
                this.engine.TransformBlock(this.counter, 0, block, 0);
                System.Array.Copy(block, 0, output, i * block.Length, count);
            }
        }
        // Updating after output replaces the key and counter, so the state that produced this
        // output is not kept.
        this.Update(additionalInput, this.key, this.counter);
        this.reseedCounter++;
        return output.Length * 8;
    }

    /// <summary>
    /// Reseeds with fresh entropy plus the given additional input; this is how a caller recovers
    /// after Process returns -1.
    /// </summary>
    public void SetKey(byte[] additionalInput)
    {
        this.Reseed(additionalInput);
    }

    /// <summary>
    /// Compares the engine's GetText result with two pooled names; a match with either selects the
    /// Tdea path.
    /// </summary>
    private bool IsTdeaEngine(IStreamTransform cipher)
    {
        if (cipher.GetText().Equals(StringPool.Lookup(-188386005)))
        {
            return true;
        }
        return cipher.GetText().Equals(StringPool.Lookup(-188369423));
    }

    /// <summary>
    /// Returns 112 for the Tdea engine with a 168-bit key and the key size for one other named
    /// engine. Any other engine gets -1, which makes the constructor reject every positive
    /// strength.
    /// </summary>
    private int GetMaxSecurityStrength(IStreamTransform cipher, int keySize)
    {
        if (this.IsTdeaEngine(cipher) && keySize == 168)
        {
            return 112;
        }
        if (cipher.GetText().Equals(StringPool.Lookup(-188292032)))
        {
            return keySize;
        }
        return -1;
    }

    /// <summary>
    /// On the Tdea path, turns a 21-byte key into 24 bytes by spreading each 7-byte slice over 8
    /// bytes with PadKey; otherwise it returns the same array unchanged.
    /// </summary>
    private byte[] ExpandKey(byte[] source)
    {
        if (this.isTdea)
        {
            byte[] expanded = new byte[24];
            this.PadKey(source, 14, expanded, 16);
            byte[] result = expanded;
            this.PadKey(source, 0, expanded, 0);
            this.PadKey(source, 7, expanded, 8);
            return result;
        }
        return source;
    }

    /// <summary>
    /// Spreads 56 bits from seven source bytes over eight target bytes, putting seven key bits in
    /// the high bits of each byte. Bit 0 of each byte is left for KeyAdjuster.SetOddParity to set.
    /// The source must hold at least sourceOffset + 7 bytes.
    /// </summary>
    private void PadKey(byte[] source, int sourceOffset, byte[] target, int targetOffset)
    {
        target[targetOffset] = (byte)(source[sourceOffset] & 254);
        target[targetOffset + 1] = (byte)((source[sourceOffset] << 7) | ((source[sourceOffset + 1] & 252) >> 1));
        target[targetOffset + 2] = (byte)((source[sourceOffset + 1] << 6) | ((source[sourceOffset + 2] & 248) >> 2));
        target[targetOffset + 3] = (byte)((source[sourceOffset + 2] << 5) | ((source[sourceOffset + 3] & 240) >> 3));
        target[targetOffset + 4] = (byte)((source[sourceOffset + 3] << 4) | ((source[sourceOffset + 4] & 224) >> 4));
        target[targetOffset + 5] = (byte)((source[sourceOffset + 4] << 3) | ((source[sourceOffset + 5] & 192) >> 5));
        target[targetOffset + 6] = (byte)((source[sourceOffset + 5] << 2) | ((source[sourceOffset + 6] & 128) >> 6));
        target[targetOffset + 7] = (byte)(source[sourceOffset + 6] << 1);
        KeyAdjuster.SetOddParity(target, targetOffset, 8);
    }
}

/// <summary>
/// A visitor base that ignores null nodes and passes each other node to an overridable OnVisit
/// hook. The ReaderMode given at construction decides whether a group's children are visited before
/// or after the group itself.
/// </summary>
internal class BaseCommandHandler : IVisitor
{
    private readonly ReaderMode mode;
    internal BaseCommandHandler(ReaderMode mode)
    {
        this.mode = mode;
    }

    public void Visit(VersionedName name)
    {
        if (name != null)
        {
            this.OnVisit(name);
        }
    }

    protected virtual void OnVisit(VersionedName name)
    {
    }

    public void Visit(ElementGroup group)
    {
        if (group != null)
        {
            // ChildrenFirst visits the children before OnVisit and ChildrenLast after it; any
            // other mode leaves child traversal to the subclass, which can call VisitChildren.
            if (this.mode == ReaderMode.ChildrenFirst)
            {
                this.VisitChildren(group);
            }
            this.OnVisit(group);
            if (this.mode == ReaderMode.ChildrenLast)
            {
                this.VisitChildren(group);
            }
        }
    }

    protected virtual void OnVisit(ElementGroup group)
    {
    }

    /// <summary>
    /// Casts each item in the group to CollectionItem2, so any other item type throws
    /// InvalidCastException, and calls Accept with this visitor. The enumerator is disposed in
    /// finally when it implements IDisposable, even if an Accept call throws.
    /// </summary>
    protected void VisitChildren(ElementGroup group)
    {
        System.IDisposable disposable = default(System.IDisposable);
        System.Collections.IEnumerator enumerator = group.GetItems().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ((CollectionItem2)enumerator.Current).Accept(this);
            }
        }
        finally
        {
            System.IDisposable candidate = enumerator as System.IDisposable;
            if (candidate != null)
            {
                disposable = candidate;
            }
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }

    public void Visit(NodeArgs args)
    {
        if (args != null)
        {
            this.OnVisit(args);
        }
    }

    protected virtual void OnVisit(NodeArgs args)
    {
    }
}

/// <summary>
/// Keeps the current fill kind and the data for each kind, and builds a new System.Drawing brush on
/// each request. The texture cache is created in the constructor and the gradient helper on first
/// use.
/// </summary>
internal sealed class BrushFactory2
{
    private BrushKind brushKind;
    private BrushCache textureBrushes;
    private GradientCapableBrush hatchBrush;
    private GradientFill2 gradientFill;
    [Tracked]
    private FillSettings fillSettings;
    public BrushFactory2(FillSettings fillSettings)
    {
        this.fillSettings = fillSettings;
        this.textureBrushes = new BrushCache();
    }

    /// <summary>
    /// Returns the shared texture cache, creating one if the field is null.
    /// </summary>
    internal BrushCache GetTextureBrushes()
    {
        if (this.textureBrushes == null)
        {
            this.textureBrushes = new BrushCache();
        }
        return this.textureBrushes;
    }

    internal GradientFill2 GetGradientBrushes()
    {
        if (this.gradientFill == null)
        {
            this.gradientFill = new GradientFill2();
        }
        return this.gradientFill;
    }

    internal BrushKind GetBrushKind()
    {
        BrushKind kind = this.brushKind;
        return kind;
    }

    internal void SetBrushKind(BrushKind kind)
    {
        this.brushKind = kind;
    }

    /// <summary>
    /// Switches the kind to Hatch and stores the colors unscaled; brightness is applied later in
    /// CreateBrushFor.
    /// </summary>
    internal void SetHatch(System.Drawing.Color foreColor, System.Drawing.Color backColor, System.Drawing.Drawing2D.HatchStyle style)
    {
        this.brushKind = BrushKind.Hatch;
        this.hatchBrush = new GradientCapableBrush(style, foreColor, backColor);
    }

    /// <summary>
    /// Builds a rectangle path and requests a brush with no pen, no rotation and brightness 1.
    /// </summary>
    public System.Drawing.Brush CreateBrush(System.Drawing.RectangleF bounds)
    {
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddRectangle(bounds);
        return this.CreateBrushFor(path, null, false, 1f);
    }

    /// <summary>
    /// Dispatches on the current kind: gradient and texture kinds go to their helpers, and any kind
    /// other than these three falls back to a white solid brush.
    /// </summary>
    public System.Drawing.Brush CreateBrushFor(System.Drawing.Drawing2D.GraphicsPath path, OutlinePen pen, bool rotate, float brightness)
    {
        switch (this.brushKind)
        {
            case BrushKind.Gradient:
                {
                    return this.GetGradientBrushes().CreateBrush(path, pen, rotate, brightness);
                }

            case BrushKind.Hatch:
                {
                    // Scales the red, green and blue of both colors by brightness and keeps alpha:
                    // red 200 at brightness 0.5 becomes 100. A brightness that pushes a channel
                    // above 255 makes Color.FromArgb throw ArgumentException. SetHatch must have
                    // run before this case, because only SetHatch sets hatchBrush.
                    System.Drawing.Color color = this.hatchBrush.GetForegroundColor();
                    byte foreAlpha = color.A;
                    int foreRed = (int)(color.R * brightness);
                    color = this.hatchBrush.GetForegroundColor();
                    int foreGreen = (int)(color.G * brightness);
                    color = this.hatchBrush.GetForegroundColor();
                    System.Drawing.Color fore = System.Drawing.Color.FromArgb(foreAlpha, foreRed, foreGreen, (int)(color.B * brightness));
                    color = this.hatchBrush.GetBackgroundColor();
                    byte backAlpha = color.A;
                    color = this.hatchBrush.GetBackgroundColor();
                    int backRed = (int)(color.R * brightness);
                    color = this.hatchBrush.GetBackgroundColor();
                    int backGreen = (int)(color.G * brightness);
                    color = this.hatchBrush.GetBackgroundColor();
                    System.Drawing.Color back = System.Drawing.Color.FromArgb(backAlpha, backRed, backGreen, (int)(color.B * brightness));
                    // A new brush is returned on each call, so the caller owns it.
                    GradientCapableBrush brush = new GradientCapableBrush(this.hatchBrush.GetHatchStyle(), fore, back);
                    return brush;
                }

            case BrushKind.Texture:
                {
                    return this.GetTextureBrushes().CreateBrush(path, brightness);
                }
        }
        return new System.Drawing.SolidBrush(System.Drawing.Color.White);
    }
}

/// <summary>
/// A table of byte-array entries, one per index in Blocks, where the first three bytes of each
/// entry form a big-endian 24-bit value. Other reads and writes go through PageBuffer cursors bound
/// to context and format.
/// </summary>
internal sealed class Int24Table : BlockListBase
{
    internal readonly CellCollection3 format;
    internal IItemStore context;
    private int entryWidth;
    /// <summary>
    /// The entry width comes from maxValue through PageBuffer.ComputeWidth and is recomputed in
    /// SetGrowth.
    /// </summary>
    public Int24Table(int capacity, int pageSize, int growth, int maxValue, ItemTable items, CellCollection3 cells) : base (capacity, pageSize, growth)
    {
        this.context = items;
        this.format = cells;
        this.entryWidth = PageBuffer.ComputeWidth(maxValue);
    }

    /// <summary>
    /// Copies the base data from source but binds context and format to the target sheet, keeping
    /// the source's entry width; CloneFor relies on this.
    /// </summary>
    private Int24Table(Int24Table source, Worksheet2 sheet) : base (source)
    {
        this.context = sheet.GetContainer().Items;
        this.format = sheet.CellFormat;
        this.entryWidth = source.entryWidth;
    }

    public override void SetContext(IItemStore store)
    {
        this.context = store;
    }

    public override CursorContext CloneFor(Worksheet2 sheet)
    {
        Int24Table copy = new Int24Table(this, sheet);
        return copy;
    }

    public override void SetGrowth(int index, int maxValue)
    {
        base.SetGrowth(index, maxValue);
        this.entryWidth = PageBuffer.ComputeWidth(maxValue);
    }

    internal override int EntryWidth()
    {
        int width = this.entryWidth;
        return width;
    }

    internal override int GetOffsetBytes(int count)
    {
        // The header width is always computed for 65535; only the payload part depends on count.
        int header = PageBuffer.GetHeaderWidth(65535);
        int width = PageBuffer.ComputeWidth(count);
        int total = header + width;
        return total;
    }

    internal override int GetWidthOf(int value)
    {
        int width = PageBuffer.ComputeWidth(value);
        return width;
    }

    internal override int HashRange(byte[] data, int offset, int length)
    {
        int result = PageBuffer.MeasureEntry(data, offset, length);
        return result;
    }

    /// <summary>
    /// Adds delta to the 24-bit value and writes it back. The byte casts keep only the low 24 bits:
    /// 0x00 0x01 0xFF plus 1 gives 0x00 0x02 0x00, and 0xFF 0xFF 0xFF plus 1 gives all zeros.
    /// </summary>
    protected override void SetItem(int index, int delta)
    {
        byte[] entry = this.Blocks[index];
        int value = (entry[0] << 16 | entry[1] << 8 | entry[2]) + delta;
        entry[0] = (byte)(value >> 16);
        entry[1] = (byte)(value >> 8);
        entry[2] = (byte)value;
    }

    protected override void SetItem(int index, BorderInfo border)
    {
        byte[] entry = this.Blocks[index];
        PageBuffer.WriteBorder(entry, 0, entry.Length, border, border.Flags);
    }

    public override BorderInfo ApplyTo(int index, BorderInfo border, int mask)
    {
        PageBuffer.ReadBorder(this, this.Blocks[index], 0, border, mask);
        return border;
    }

    public override void WriteRange(int index, BorderInfo border, int mask)
    {
        ValueBuffer cursor = this.GetCursor(index);
        cursor.SetBit(border, mask);
    }

    internal override int ReadUInt24(byte[] data)
    {
        int value = data[0] << 16 | data[1] << 8 | data[2];
        return value;
    }

    public override int GetInt24(int index)
    {
        byte[] entry = this.Blocks[index];
        return entry[0] << 16 | entry[1] << 8 | entry[2];
    }

    public override ValueBuffer GetCursor(int index)
    {
        PageBuffer cursor = new PageBuffer(this, index, this.context, this.format);
        return cursor;
    }

    public override ValueBuffer GetCursorFor(object key)
    {
        PageBuffer cursor = new PageBuffer(this, this.context, this.format, key);
        return cursor;
    }

    public override int GetValue(int index)
    {
        int value = PageBuffer.ReadValue(this.Blocks[index], 0);
        return value;
    }

    public override void SetValue(int index, int value)
    {
        ValueBuffer cursor = this.GetCursor(index);
        cursor.Remove(value);
    }

    public override byte GetByte(int index, int position)
    {
        byte value = PageBuffer.ReadByte(this.Blocks[index], 0, position);
        return value;
    }

    public override void SetByte(int index, int position, byte value)
    {
        PageBuffer.WriteByte(this.Blocks[index], 0, position, value);
    }

    public override int GetInt16(int index)
    {
        int value = PageBuffer.ReadInt16(this.Blocks[index], 0);
        return value;
    }

    public override void SetInt16(int index, int value)
    {
        ValueBuffer cursor = this.GetCursor(index);
        cursor.RemoveAt2(value);
    }

    /// <summary>
    /// A negative index appends after LastIndex. MakeGap opens one slot before it is filled, and
    /// the method returns the index used.
    /// </summary>
    public override int InsertItem(int index, ValueBuffer item, int mode)
    {
        if (index < 0)
        {
            index = this.LastIndex + 1;
        }
        this.MakeGap(index, 1);
        if (item is PageBuffer)
        {
            PageBuffer source = (PageBuffer)item;
            // In modes 2 and 4, a PageBuffer owned by an Int24Table hands over the array GetData
            // returns, so both tables hold that same array; otherwise only its Start..End slice is
            // copied into a new array.
            if ((mode == 2 || mode == 4) && source.GetOwner() is Int24Table)
            {
                this.Blocks[index] = source.GetData();
            }
            else
            {
                byte[] copy = new byte[source.GetEnd() - source.GetStart()];
                System.Array.Copy(source.GetData(), source.GetStart(), copy, 0, copy.Length);
                this.Blocks[index] = copy;
            }
        }
        else
        {
            // Any other cursor is rebuilt: a new entry is sized for the header plus count items,
            // the border is written first, and then the items are copied through a cursor.
            BorderInfo border = item.GetBit(new BorderInfo(), 15);
            int count = item.Count();
            this.Blocks[index] = new byte[PageBuffer.HeaderSize() + PageBuffer.PayloadSize(count)];
            ByteArrayHelper.Write(this.Blocks[index], border);
            if (count > 0)
            {
                this.GetCursor(index).CopyFrom(-1, item, -1, count, mode);
            }
        }
        return index;
    }

    /// <summary>
    /// Inserts count entries from source at index, where a negative index means after LastIndex,
    /// after MakeGap opens the slots.
    /// </summary>
    public override int AppendRange(int index, IMatrixSource source, int start, int count, int mode)
    {
        if (index < 0)
        {
            index = this.LastIndex + 1;
        }
        this.MakeGap(index, count);
        int i;
        byte[] entry;
        byte[] copy;
        if (source is Int24Table)
        {
            if (start < 0)
            {
                start = 0;
            }
            Int24Table table = (Int24Table)source;
            if (mode == 2 || mode == 4)
            {
                // Array.Copy on the Blocks arrays copies references, so modes 2 and 4 share entry
                // arrays with the source table; other modes copy each entry, trimmed to the length
                // MeasureEntry reports.
                System.Array.Copy(table.Blocks, start, this.Blocks, index, count);
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    entry = table.Blocks[start + i];
                    copy = new byte[PageBuffer.MeasureEntry(entry, 0, entry.Length)];
                    this.Blocks[index + i] = copy;
                    System.Array.Copy(entry, 0, copy, 0, copy.Length);
                }
            }
        }
        else
        {
            // For other sources, count becomes an end index, and entries are rebuilt one by one
            // from the source's cursor sequence, as InsertItem does for a single item.
            Cursor position = source.GetCursorRange(start, -1, false);
            BorderInfo border = new BorderInfo();
            count += index;
            while (index < count)
            {
                ValueBuffer item = source.GetCursor(position.Next());
                int itemCount = item.Count();
                BorderInfo itemBorder = item.GetBit(border, 15);
                this.Blocks[index] = new byte[PageBuffer.HeaderSize() + PageBuffer.PayloadSize(itemCount)];
                ByteArrayHelper.Write(this.Blocks[index], itemBorder);
                if (itemCount > 0)
                {
                    this.GetCursor(index).CopyFrom(-1, item, -1, itemCount, mode);
                }
                index++;
            }
        }
        return index;
    }

    /// <summary>
    /// Row insert, delete and move changes get a GlyphRangeSet; every other change gets a
    /// FallbackMapping.
    /// </summary>
    public override FormulaEngine CreateEngine(Worksheet2 sheet, RowCollection2 rows, ChangeFlags changes)
    {
        if (changes == ChangeFlags.InsertRows || changes == ChangeFlags.DeleteRows || changes == ChangeFlags.MoveRows)
        {
            GlyphRangeSet engine = new GlyphRangeSet(sheet, rows, changes);
            return engine;
        }
        return new FallbackMapping(sheet, rows);
    }
}

/// <summary>
/// Copies the range's four bounds at construction, so later changes to the range do not affect it;
/// Extra starts at 0.
/// </summary>
internal sealed class BoundsSnapshot
{
    internal int Left;
    internal int Top;
    internal int Width;
    internal int Height;
    internal int Extra;
    internal BoundsSnapshot(CellRange6 range)
    {
        this.Left = range.Left;
        this.Width = range.Width;
        this.Top = range.Top;
        this.Height = range.Height;
    }
}

/// <summary>
/// Builds a four-byte record of kind 4164 from a chart item and writes the computed flags back into
/// the item.
/// </summary>
internal sealed class FlagsHeader : PayloadRecord
{
    internal long Offset;
    internal FlagsHeader(ChartItem item)
    {
        this.SetKind(4164);
        this.SetSize(4);
        this.payload = new byte[4];
        // Adds bits 0x08 and 0x10 (24) when the border is not automatic or not visible, and bit
        // 0x01 when the item has more than one entry; bits already set are kept.
        int flags = item.GetFlags();
        if (!item.GetBorder().IsAuto() || !item.GetBorder().IsVisible())
        {
            flags |= 24;
        }
        if (item.Items.Count > 1)
        {
            flags |= 1;
        }
        // BitConverter writes the low 16 bits in the machine's byte order, which is little-endian
        // on common platforms; the byte cast then stores only the low 8 bits back on the item.
        System.Array.Copy(System.BitConverter.GetBytes((ushort)flags), 0, this.payload, 0, 2);
        item.SetFlags((byte)flags);
        // Byte 2 records the legend orientation, 1 for horizontal and 2 for vertical, and stays 0
        // for any other value; byte 3 is always 0.
        switch (item.GetLegend())
        {
            case Legend.Horizontal:
                {
                    payload[2] = 1;
                    break;
                }

            case Legend.Vertical:
                {
                    payload[2] = 2;
                    break;
                }
        }
    }

    /// <summary>
    /// Rebuilds the payload with the same encoding as the constructor but leaves kind and size
    /// untouched. Because the flags only gain bits, repeating this on an unchanged item gives the
    /// same payload.
    /// </summary>
    internal void ReadFlags(ChartItem item)
    {
        this.payload = new byte[4];
        int flags = item.GetFlags();
        if (!item.GetBorder().IsAuto() || !item.GetBorder().IsVisible())
        {
            flags |= 24;
        }
        if (item.Items.Count > 1)
        {
            flags |= 1;
        }
        System.Array.Copy(System.BitConverter.GetBytes((ushort)flags), 0, this.payload, 0, 2);
        item.SetFlags((byte)flags);
        switch (item.GetLegend())
        {
            case Legend.Horizontal:
                {
                    payload[2] = 1;
                    break;
                }

            case Legend.Vertical:
                {
                    payload[2] = 2;
                    break;
                }
        }
    }
}
