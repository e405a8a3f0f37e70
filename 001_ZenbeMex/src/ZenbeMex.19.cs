/// <summary>
/// TaggedChar packs a character that fits in one byte with an optional two-digit decimal suffix.
/// Suffix 255 means "no suffix", and 0..99 are the only other suffix values the constructor
/// accepts. A default(TaggedChar) holds character 0 and suffix 0, which IsDefault detects; such a
/// value reports HasSuffix as true.
/// </summary>
internal readonly struct TaggedChar : System.IEquatable<TaggedChar> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte character;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte suffix;

    public TaggedChar(char character, byte suffix = 255) {
        // Rejects 100..254, so 255 is the only value above 99 that gets through, as the sentinel.
        if (suffix != 255 && suffix > 99) {
            ThrowHelper2.bvqn();
        }

        // A char survives the round trip through byte only when its code is 0..255. For example
        // 'é' (233) passes and 'Ā' (256) fails.
        if (character != (byte) character) {
            ThrowHelper2.bvqp();
        }

        this.character = (byte) character;
        this.suffix = suffix;
    }

    public char GetChar() {
        return (char) this.character;
    }

    public byte GetSuffix() {
        return this.suffix;
    }

    public bool HasSuffix() {
        return !(this.suffix == 255);
    }

    public bool IsDefault() {
        // Matches default(TaggedChar) only. A char built with no suffix carries 255, so it is not
        // a default value.
        return this.character == 0 && this.suffix == 0;
    }

    /// <summary>
    /// Gives a TaggedChar with no suffix, and throws like the constructor for chars above 255.
    /// </summary>
    public static implicit operator TaggedChar(char character) {
        return new TaggedChar(character);
    }

    /// <summary>
    /// The first character becomes the letter and every later character is a decimal digit of the
    /// suffix. For example "B12" gives 'B' with suffix 12, "B" gives 'B' with no suffix, and "B007"
    /// gives suffix 7. Empty input yields default(TaggedChar).
    /// </summary>
    public static TaggedChar Parse(ItemList<char> text) {
        if (text.GetLength() == 0) {
            return new TaggedChar();
        }

        char character;
        byte suffix;
        uint number, index;
        character = text[0];
        if (text.GetLength() == 1) {
            suffix = 255;
        } else {
            number = 0;
            for (index = 1; index < text.GetLength(); ++index) {
                uint digit;
                // Unsigned subtraction makes any char below '0' wrap to a huge value, so the
                // single "> 9" test rejects chars on both sides of the digit range.
                digit = (uint) text[(int) index] - 48U;
                if (digit > 9)
                    throw new System.FormatException(ResourceText2.FormatOne(ResourceText2.GetResourceEntry09(), (object) (byte) 99));
                number = number * 10 + digit;
                // Checked after each digit, so "B100" fails on reaching 100 and the total never
                // exceeds 99 before the cast to byte.
                if (number > 99)
                    throw new System.FormatException(ResourceText2.FormatOne(ResourceText2.GetResourceEntry10(), (object) (byte) 99));
            }

            suffix = (byte) number;
        }

        return new TaggedChar(character, suffix);
    }

    public static TaggedChar ParseText(string text) {
        // Null gives default(TaggedChar) without calling Parse. Other strings go through
        // FontResolver.bizn to become the ItemList that Parse reads.
        if (text != null)
            return TaggedChar.Parse(FontResolver.bizn(text));

        return default(TaggedChar);
    }

    public override bool Equals(object obj) {
        switch (obj) {
            case TaggedChar other:
                return this.Equals(other);

            default:
                return false;
        }
    }

    public override int GetHashCode() {
        // XOR of the two byte hashes. Equals compares the same two fields, so equal values always
        // hash alike.
        return this.character.GetHashCode() ^ this.suffix.GetHashCode();
    }

    public bool Equals(TaggedChar other) {
        return this.character == other.character && this.suffix == other.suffix;
    }

    public override unsafe string ToString() {
        // Four slots hold the character plus up to three suffix digits.
        char* buffer = stackalloc char[4];
        int length = 0;
        char character = this.GetChar();
        // Character 0 produces an empty string whatever the suffix, so default(TaggedChar) prints
        // as "".
        if (character != 0) {
            buffer[length++] = character;
            byte suffix = this.GetSuffix();
            // Digits are written most significant first by peeling off hundreds, then tens, then
            // units. For example suffix 12 writes '1', keeps 2, then writes '2', so 'A' with
            // suffix 12 prints "A12".
            if (suffix != 255) {
                if (suffix >= 100) {
                    *(ushort*) (buffer + length++) = (ushort) (48 + suffix / 100 % 10);
                    suffix %= 100;
                }

                if (suffix >= 10) {
                    *(ushort*) (buffer + length++) = (ushort) (48 + suffix / 10 % 10);
                    suffix %= 10;
                }

                *(ushort*) (buffer + length++) = (ushort) (48 + suffix);
            }
        }

        return new string(buffer, 0, length);
    }

    public static bool operator ==(TaggedChar left, TaggedChar right) {
        return left.Equals(right);
    }

    public static bool operator !=(TaggedChar left, TaggedChar right) {
        return !left.Equals(right);
    }
}

/// <summary>
/// Reads typed entries out of a NamedItemCollection by fixed lookup keys and carries an offset
/// alongside them. Required readers throw when the key is absent, and throw a different message
/// when the stored value has the wrong type. Optional readers return -1 or null when the key is
/// absent, but still throw on a wrong type.
/// </summary>
internal sealed class DocumentPropertyReader {
    private readonly NamedItemCollection properties;
    private readonly long offset;

    internal DocumentPropertyReader(NamedItemCollection properties, long offset) {
        this.properties = properties;
        this.offset = offset;
    }

    internal long ReadRequiredLength() {
        // A missing key falls through to the final throw. A present key whose value is not a
        // FrameMarker throws the inner message instead.
        if (this.properties.Items().ContainsKey(StringTable2.Lookup(-2077007601))) {
            switch ((object) this.properties.Items()[StringTable2.Lookup(-2077007601)]) {
                case FrameMarker marker:
                    return marker.bzea();

                default:
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077007467));
            }
        }

        throw new System.InvalidOperationException(StringTable2.Lookup(-2077007401));
    }

    internal long ReadOptionalLength() {
        if (this.properties.Items().ContainsKey(StringTable2.Lookup(-2077007598))) {
            switch ((object) this.properties.Items()[StringTable2.Lookup(-2077007598)]) {
                case FrameMarker marker:
                    return marker.bzea();

                default:
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077007386));
            }
        }

        // -1 marks "absent", so callers can tell it apart from a real length read through bzea.
        return -1L;
    }

    internal Border2 ReadDescriptor() {
        if (this.properties.Items().ContainsKey(StringTable2.Lookup(-2077007789))) {
            switch ((object) this.properties.Items()[StringTable2.Lookup(-2077007789)]) {
                case Border2 border:
                    return border;

                default:
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077007800));
            }
        }

        throw new System.InvalidOperationException(StringTable2.Lookup(-2077007724));
    }

    /// <summary>
    /// Returns the stored value without any type check, or null when the key is missing.
    /// </summary>
    internal BitmapSourceBase ReadOptionalValue() {
        if (this.properties.Items().ContainsKey(StringTable2.Lookup(-2076915902)))
            return this.properties.Items()[StringTable2.Lookup(-2076915902)];

        return null;
    }

    /// <summary>
    /// Accepts only a CollectionProvider whose collection has exactly two entries, both BomString.
    /// Any other type, count or entry type throws the same message, while a missing key returns
    /// null.
    /// </summary>
    internal CollectionProvider ReadPairList() {
        if (this.properties.Items().ContainsKey(StringTable2.Lookup(-2077005767))) {
            switch ((object) this.properties.Items()[StringTable2.Lookup(-2077005767)]) {
                case CollectionProvider provider: {
                    ItemList<BitmapSourceBase> list;
                    if ((list = provider.GetCollection()).GetLength() == 2) {
                        for (int i = 0; i < provider.GetCollection().GetLength(); ++i) {
                            list = provider.GetCollection();
                            if (!((object) list[i] is BomString))
                                throw new System.InvalidOperationException(StringTable2.Lookup(-2077007666));
                        }

                        return provider;
                    }

                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077007666));
                }

                default:
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077007666));
            }
        }

        return null;
    }

    /// <summary>
    /// Same contract as ReadOptionalLength under a different key. It returns -1 when absent and
    /// bzea of the FrameMarker when present, and throws on any other type.
    /// </summary>
    internal long ReadLengthMarker() {
        if (this.properties.Items().ContainsKey(StringTable2.Lookup(-2077007051))) {
            switch ((object) this.properties.Items()[StringTable2.Lookup(-2077007051)]) {
                case FrameMarker marker:
                    return marker.bzea();

                default:
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077007065));
            }
        }

        return -1L;
    }

    internal long GetOffset() {
        return this.offset;
    }
}

/// <summary>
/// A quadtree node. A branch owns four children and the two filters recorded when it was split, and
/// weight stays negative until ComputeWeights assigns it.
/// </summary>
internal sealed class CellRange : BlockInfo {
    public CellRange parent;
    public CellRange upperLeft;
    public CellRange upperRight;
    public CellRange lowerLeft;
    public CellRange lowerRight;
    public ConvolutionBase startColor;
    public ConvolutionBase endColor;
    public float scratchValue;
    /// <summary>
    /// -1 means "not yet computed". A leaf receives the product of two filter norms, and a branch
    /// is set to 0 once all four of its children have weights.
    /// </summary>
    public float weight = -1.0F;

    public CellRange() {
    }

    /// <summary>
    /// Weights are computed after the base constructor has run, so every leaf under this node at
    /// that point gets a weight.
    /// </summary>
    public CellRange(int levels, int originX, int originY, int width, int height, ILayoutMetrics[] horizontalFilters, ILayoutMetrics[] verticalFilters) : base(levels, originX, originY, width, height, horizontalFilters, verticalFilters) {
        this.ComputeWeights();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockInfo cpgi() {
        return this.parent;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockInfo cpgj() {
        return this.upperLeft;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockInfo cpgk() {
        return this.upperRight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockInfo cpgl() {
        return this.lowerLeft;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockInfo cpgm() {
        return this.lowerRight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ILayoutMetrics cpgn() {
        return this.startColor;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ILayoutMetrics cpgo() {
        return this.endColor;
    }

    /// <summary>
    /// Splits a leaf into four fresh children that point back to this node, records the horizontal
    /// and vertical filters, and returns the upper-left child. Splitting the same node twice
    /// throws. The casts require both filters to be ConvolutionBase.
    /// </summary>
    protected internal override BlockInfo cpgp(ILayoutMetrics horizontal, ILayoutMetrics vertical) {
        if (this.IsBranch)
            throw new System.ArgumentException();

        this.IsBranch = true;
        this.startColor = (ConvolutionBase) horizontal;
        this.endColor = (ConvolutionBase) vertical;
        this.upperLeft = new CellRange();
        this.lowerLeft = new CellRange();
        this.upperRight = new CellRange();
        this.lowerRight = new CellRange();
        this.upperLeft.parent = this;
        this.upperRight.parent = this;
        this.lowerLeft.parent = this;
        this.lowerRight.parent = this;
        // Calls the parameterless overload only after all four children exist and are linked.
        this.cpgp();
        return this.upperLeft;
    }

    /// <summary>
    /// Walks down to the first leaf without a weight, checking children in the order upper-left,
    /// upper-right, lower-left, lower-right. On the way back up it convolves the running filter
    /// pair with each ancestor's filters: horizontal forward for left children and inverse for
    /// right ones, vertical forward for upper children and inverse for lower ones. The leaf seeds
    /// both filters with the single tap 1.0.
    /// </summary>
    private void CollectFilters(float[][] filters) {
        if (this.weight < 0.0F) {
            if (this.IsBranch) {
                if (this.upperLeft.weight < 0.0F) {
                    this.upperLeft.CollectFilters(filters);
                    filters[0] = this.startColor.ConvolveForward(filters[0], (float[]) null);
                    filters[1] = this.endColor.ConvolveForward(filters[1], (float[]) null);
                } else if (this.upperRight.weight < 0.0F) {
                    this.upperRight.CollectFilters(filters);
                    filters[0] = this.startColor.ConvolveInverse(filters[0], (float[]) null);
                    filters[1] = this.endColor.ConvolveForward(filters[1], (float[]) null);
                } else if (this.lowerLeft.weight < 0.0F) {
                    this.lowerLeft.CollectFilters(filters);
                    filters[0] = this.startColor.ConvolveForward(filters[0], (float[]) null);
                    filters[1] = this.endColor.ConvolveInverse(filters[1], (float[]) null);
                } else {
                    // Reached when the first three children already have weights. A branch whose
                    // four children all have weights was already given weight 0 by AssignWeight,
                    // so a weighted lower-right child here throws.
                    if (!(this.lowerRight.weight < 0.0F))
                        throw new System.InvalidOperationException(StringTable2.Lookup(-2076538620));
                    this.lowerRight.CollectFilters(filters);
                    filters[0] = this.startColor.ConvolveInverse(filters[0], (float[]) null);
                    filters[1] = this.endColor.ConvolveInverse(filters[1], (float[]) null);
                }
            } else {
                filters[0] = new float[1];
                filters[0][0] = 1.0F;
                filters[1] = new float[1];
                filters[1][0] = 1.0F;
            }
        } else
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076538620));
    }

    /// <summary>
    /// Takes exactly the same path as CollectFilters, so the value lands on the leaf whose filters
    /// were just collected.
    /// </summary>
    private void AssignWeight(float value) {
        if (this.weight < 0.0F) {
            if (this.IsBranch) {
                if (this.upperLeft.weight < 0.0F) {
                    this.upperLeft.AssignWeight(value);
                } else if (this.upperRight.weight < 0.0F) {
                    this.upperRight.AssignWeight(value);
                } else if (this.lowerLeft.weight < 0.0F) {
                    this.lowerLeft.AssignWeight(value);
                } else {
                    if (!(this.lowerRight.weight < 0.0F))
                        throw new System.InvalidOperationException(StringTable2.Lookup(-2076538620));
                    this.lowerRight.AssignWeight(value);
                    // Only the lower-right child finishing marks the branch done, because the walk
                    // order weights the other three children first.
                    if (this.lowerRight.weight >= 0.0F)
                        this.weight = 0.0F;
                }
            } else
                this.weight = value;
        } else
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076538620));
    }

    /// <summary>
    /// Repeats collect, measure and assign, one leaf per pass, until this node's own weight is set.
    /// Each leaf's weight is the Euclidean norm of its horizontal filter times the norm of its
    /// vertical filter. A node that was never split gets 1 × 1 = 1 in a single pass.
    /// </summary>
    private void ComputeWeights() {
        float[][] filters = new float[2][];
        while (this.weight < 0.0F) {
            this.CollectFilters(filters);
            double sum = 0.0d;
            // The sum is kept in double before the square root. For example taps {0.5, 0.5} give
            // sqrt(0.5) ≈ 0.707.
            for (int z = filters[0].Length - 1; z >= 0; --z)
                sum += filters[0][z] * filters[0][z];
            float value = (float) System.Math.Sqrt(sum);
            sum = 0.0d;
            for (int z = filters[1].Length - 1; z >= 0; --z)
                sum += filters[1][z] * filters[1][z];
            value *= (float) System.Math.Sqrt(sum);
            // Cleared so the next pass rebuilds both filters from fresh single-tap seeds.
            filters[0] = null;
            filters[1] = null;
            this.AssignWeight(value);
        }
    }
}

/// <summary>
/// Hands out sequential numbered labels for pages, page and section sub-items, tables, figures and
/// equations. Pages and their sub-items use one of two counter sets, chosen by whether
/// visitor.IsFontEmbedded() is true at the call.
/// </summary>
internal sealed class AttributeSource {
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor visitor;
    private int pageCounter;
    private int embeddedPageCounter;
    private int embeddedPageSubCounter;
    private int pageSubCounter;
    private int embeddedSectionSubCounter;
    private int sectionSubCounter;
    private int tableCounter;
    private int figureCounter;
    private int equationCounter;

    internal AttributeSource(OdtWriterVisitor visitor) {
        this.visitor = visitor;
    }

    internal string NextPageLabel() {
        if (this.visitor.IsFontEmbedded()) {
            ++this.embeddedPageCounter;
            // The counter is raised before formatting, so the first label uses 1.
            return string.Format(StringTable2.Lookup(-2076603740), this.embeddedPageCounter);
        }

        ++this.pageCounter;
        return string.Format(StringTable2.Lookup(-2076603696), this.pageCounter);
    }

    /// <summary>
    /// Combines the current page number of the same mode with a running sub-counter. It does not
    /// restart the sub-counter when the page changes; ResetPageSub does that for the embedded
    /// counter only.
    /// </summary>
    internal string NextPageSubLabel() {
        if (this.visitor.IsFontEmbedded()) {
            ++this.embeddedPageSubCounter;
            return string.Format(StringTable2.Lookup(-2076603699), this.embeddedPageCounter, this.embeddedPageSubCounter);
        }

        ++this.pageSubCounter;
        return string.Format(StringTable2.Lookup(-2076603651), this.pageCounter, this.pageSubCounter);
    }

    internal string NextSectionSubLabel() {
        if (this.visitor.IsFontEmbedded()) {
            ++this.embeddedSectionSubCounter;
            return string.Format(StringTable2.Lookup(-2076603666), this.embeddedPageCounter, this.embeddedSectionSubCounter);
        }

        ++this.sectionSubCounter;
        return string.Format(StringTable2.Lookup(-2076603107), this.pageCounter, this.sectionSubCounter);
    }

    internal string NextTableLabel() {
        ++this.tableCounter;
        return string.Format(StringTable2.Lookup(-2076603123), this.tableCounter);
    }

    internal string GetSectionNumberLabel() {
        // The 1-based position of the current section in the document's section list, looked up
        // through IndexOf on each call.
        return string.Format(StringTable2.Lookup(-2076603079), this.visitor.GetDocument().Sections.IndexOf(this.visitor.GetCurrentSection()) + 1);
    }

    internal string NextFigureLabel() {
        ++this.figureCounter;
        return string.Format(StringTable2.Lookup(-2076603082), this.figureCounter);
    }

    internal string NextEquationLabel() {
        ++this.equationCounter;
        return string.Format(StringTable2.Lookup(-2076603102), this.equationCounter);
    }

    /// <summary>
    /// Puts every counter back to 0, so the next labels start at 1 again.
    /// </summary>
    internal void ResetAll() {
        this.pageCounter = 0;
        this.embeddedPageCounter = 0;
        this.embeddedPageSubCounter = 0;
        this.pageSubCounter = 0;
        this.embeddedSectionSubCounter = 0;
        this.sectionSubCounter = 0;
        this.tableCounter = 0;
        this.figureCounter = 0;
        this.equationCounter = 0;
    }

    /// <summary>
    /// Clears only the embedded page sub-counter; pageSubCounter keeps running.
    /// </summary>
    internal void ResetPageSub() {
        this.embeddedPageSubCounter = 0;
    }

    /// <summary>
    /// Clears both section sub-counters, so the next section sub-label in either mode uses 1.
    /// </summary>
    internal void ResetSectionSub() {
        this.embeddedSectionSubCounter = 0;
        this.sectionSubCounter = 0;
    }

    /// <summary>
    /// Returns the plain-mode page count only; embedded pages are counted separately.
    /// </summary>
    internal int GetPageNumber() {
        return this.pageCounter;
    }
}

/// <summary>
/// Handles a command that needs four operands. With fewer it calls stack.bacx(); otherwise it
/// builds a BezierCurve4 from the last four values and pushes it with stack.back.
/// </summary>
internal sealed class BezierSegmentHandler : CommandBase2 {
    /// <summary>
    /// A shared instance; the handler keeps no state of its own.
    /// </summary>
    public static readonly BezierSegmentHandler Instance = new BezierSegmentHandler();

    public BezierSegmentHandler() {
    }

    public override void ProcessList(EvalStack stack, System.Collections.Generic.IList<CoordinateValue> values) {
        if (values.Count < 4)
            stack.bacx();
        else {
            BezierCurve4 curve = new BezierCurve4();
            // Reads the four topmost values oldest first: the first two as doubles and the last
            // two through GetIntegerPart. They go to bzxb, bzxc, bzxc and bzxb in that order, and
            // bzxd gets 0.
            curve.bzxb(values[values.Count - 4].GetDouble());
            curve.bzxc(values[values.Count - 3].GetDouble());
            curve.bzxc(values[values.Count - 2].GetIntegerPart());
            curve.bzxb(values[values.Count - 1].GetIntegerPart());
            curve.bzxd(0.0d);
            stack.back(curve);
        }
    }

    /// <summary>
    /// True only for indexes 1 and 5.
    /// </summary>
    protected override bool ShouldTrimFirst(int index) {
        return index == 1 || index == 5;
    }
}

/// <summary>
/// Runs the key's RSA operation on an input and extracts a 48-byte secret from the result. It
/// checks the padding and a 16-bit version with masks instead of branches. When either check fails,
/// or any step throws, the caller gets 48 random bytes instead.
/// </summary>
internal static class OaepEncoder {
    public static byte[] EncryptWithRandomPadding(byte[] input, int offset, int length, KeyParameters2 key, int clientVersion, RandomSource3 random) {
        // Rejects null input, an empty range, a range longer than the modulus byte length, and an
        // offset that would run past the end of input.
        if (input == null || length < 1 || length > OaepEncoder.GetByteLength(key) || offset < 0 || offset > input.Length - length)
            throw new System.ArgumentException(StringTable2.Lookup(-2077784173));

        // The key is refused unless dozt reports true.
        if (!key.dozt())
            throw new System.ArgumentException(StringTable2.Lookup(-2077784158), StringTable2.Lookup(-2077784127));

        int i;
        byte[] block, result;
        BigNumber modulus = key.cnjr();
        int bitLength = modulus.axjc();
        // Moduli under 512 bits are refused. At 512 bits blockLength is 63, which leaves 63 - 48 -
        // 10 = 5 as the starting value in CheckPadding.
        if (bitLength < 512)
            throw new System.ArgumentException(StringTable2.Lookup(-2077784066), StringTable2.Lookup(-2077784546));

        // clientVersion must fit in 16 bits, because it is compared with a 16-bit field of the
        // block. For example 0x0303 passes and 0x10000 fails.
        if ((clientVersion & 65535) != clientVersion)
            throw new System.ArgumentException(StringTable2.Lookup(-2077784565), StringTable2.Lookup(-2077784522));

        random = KeyFactory.fbkk(random);
        // The random bytes are written first, so they are what gets returned if a later step
        // throws or a check fails.
        result = new byte[48];
        random.NextBytes(result);
        try {
            int secretOffset;
            int mask;
            BigNumber value = OaepEncoder.ConvertInput(modulus, input, offset, length);
            block = OaepEncoder.Decrypt(key, value, random);
            // For a 1024-bit modulus the block is 128 bytes and blockLength is 127. The secret
            // then occupies the last 48 bytes, starting at index 80.
            int blockLength = (bitLength - 1) / 8;
            secretOffset = block.Length - 48;
            int badPadding = OaepEncoder.CheckPadding(block, blockLength, 48);
            // Negates the XOR of the block's two version bytes with clientVersion and shifts right
            // by 31. The result is -1 when they differ and 0 when they match, with no branch.
            int badVersion = -(EndianBitConverter.ReadUInt16BigEndianAt(block, secretOffset) ^ clientVersion) >> 31;
            // mask is -1 if either check failed and 0 otherwise.
            mask = badPadding | badVersion;
            for (i = 0; i < 48; ++i)
                result[i] = (byte) ((result[i] & mask) | (block[secretOffset + i] & ~mask));

            ByteArrayHelper.achy(block, (byte) 0);
        } catch (System.Exception) {
        }

        return result;
    }

    public static int GetByteLength(KeyParameters2 key) {
        // Rounds the bit length up to whole bytes. For example 1024 bits gives 128 and 1025 gives
        // 129.
        return (key.cnjr().axjc() + 7) / 8;
    }

    /// <summary>
    /// Adds addend to target as big-endian numbers over length bytes, but only when mask is -1.
    /// With mask 0 the loop still runs and adds nothing, so both cases take the same steps. Returns
    /// the final carry.
    /// </summary>
    private static int ConditionalAdd(int length, int mask, byte[] addend, byte[] target) {
        int carry = 0;
        for (int i = length - 1; i >= 0; --i) {
            carry += target[i] + (addend[i] & mask);
            target[i] = (byte) carry;
            carry >>= 8;
        }

        return carry;
    }

    /// <summary>
    /// Returns -1 when the block breaks any padding rule and 0 when all rules hold, OR-ing sign
    /// bits instead of branching.
    /// </summary>
    private static int CheckPadding(byte[] block, int blockLength, int secretLength) {
        // Starts negative when blockLength is shorter than the secret plus 10 bytes, so such
        // blocks always fail.
        int bad = blockLength - secretLength - 10;
        // The rules for a 128-byte block with blockLength 127: index 0 must be zero, index 1 must
        // be 2, indexes 2 to 78 must be nonzero, and index 79 (the separator) must be zero.
        int i, j, zeroCount = block.Length - blockLength, separator = block.Length - 1 - secretLength;
        for (i = 0; i < zeroCount; ++i) {
            // -b is negative for any nonzero byte.
            bad |= -block[i];
        }

        bad |= -(block[zeroCount] ^ 2);
        for (j = zeroCount + 1; j < separator; ++j)
            bad |= block[j] - 1;

        bad |= -block[separator];
        return bad >> 31;
    }

    /// <summary>
    /// Converts the byte range to a BigNumber. It throws CipherException unless the value lies
    /// strictly between BigNumber.axid and modulus.axjp(BigNumber.axid).
    /// </summary>
    private static BigNumber ConvertInput(BigNumber modulus, byte[] input, int offset, int length) {
        BigNumber value = BigIntegerHelpers.FromBytesRange(input, offset, length);
        if (value.CompareTo(BigNumber.axid) <= 0)
            throw new CipherException(StringTable2.Lookup(-2077762734));

        if (value.CompareTo(modulus.axjp(BigNumber.axid)) >= 0)
            throw new CipherException(StringTable2.Lookup(-2077762760));

        return value;
    }

    private static BigNumber ApplyExponent(KeyParameters2 key, BigNumber value) {
        return value.axja(key.cnjs(), key.cnjr());
    }

    /// <summary>
    /// Keys that are not ShapeParameters get the plain exponent through ApplyExponent. CRT keys are
    /// blinded instead. The input is multiplied by a random factor raised to the public exponent,
    /// and the CRT result is then combined with the inverse of that factor. The output is
    /// big-endian bytes padded to the modulus length.
    /// </summary>
    private static byte[] Decrypt(KeyParameters2 key, BigNumber value, RandomSource3 random) {
        BigNumber modulus = key.cnjr();
        int byteLength = (modulus.axjc() + 7) / 8;
        if (!(key is ShapeParameters crtKey))
            return BigIntegerHelpers.ToByteArrayPadded(byteLength, OaepEncoder.ApplyExponent(key, value));
        byte[] output;
        BigNumber blind, blindedResult;
        BigNumber publicExponent = crtKey.GetLeft();
        blind = BigIntegerHelpers.RandomInRange(BigNumber.axid, modulus.axjp(BigNumber.axid), random);
        BigNumber blindFactor = blind.axja(publicExponent, modulus);
        BigNumber unblindFactor = BigIntegerHelpers.ModInverse(modulus, blind);
        BigNumber blinded = blindFactor.axiz(value, modulus);
        blindedResult = OaepEncoder.ApplyCrt(crtKey, blinded);
        // Multiplies blindedResult by unblindFactor.axiy(axid) under the modulus, which carries
        // one extra copy of blindedResult. The byte-level Subtract below removes that copy.
        BigNumber unblinded = unblindFactor.axiy(BigNumber.axid).axiz(blindedResult, modulus);
        byte[] resultBytes = BigIntegerHelpers.ToByteArrayPadded(byteLength, blindedResult);
        byte[] modulusBytes = BigIntegerHelpers.ToByteArrayPadded(byteLength, modulus);
        output = BigIntegerHelpers.ToByteArrayPadded(byteLength, unblinded);
        // Subtract returns -1 when a borrow ran off the top and 0 otherwise. That value is the
        // mask that makes ConditionalAdd add the modulus back, with no branch.
        int borrow = OaepEncoder.Subtract(byteLength, resultBytes, output);
        OaepEncoder.ConditionalAdd(byteLength, borrow, modulusBytes, output);
        return output;
    }

    /// <summary>
    /// Computes the result separately mod p and mod q with the reduced exponents, then recombines
    /// the two with the coefficient. It checks the result by applying the public exponent and
    /// comparing with the input. A mismatch throws, and the catch in EncryptWithRandomPadding turns
    /// that into the random fallback.
    /// </summary>
    private static BigNumber ApplyCrt(ShapeParameters key, BigNumber value) {
        BigNumber p, q, resultQ;
        BigNumber publicExponent = key.GetLeft();
        p = key.GetTop();
        q = key.GetRight();
        BigNumber exponentP = key.GetBottom();
        BigNumber exponentQ = key.GetPivot();
        BigNumber coefficient = key.GetExtent();
        BigNumber resultP = value.axjo(p).axja(exponentP, p);
        resultQ = value.axjo(q).axja(exponentQ, q);
        BigNumber result = resultP.axjp(resultQ).axiz(coefficient, p).axjn(q).axiy(resultQ);
        if (!result.axja(publicExponent, key.cnjr()).Equals(value))
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077762700));

        return result;
    }

    /// <summary>
    /// Big-endian byte subtraction from the last byte to the first. Each step's signed overflow
    /// carries into the next byte, and the arithmetic shift leaves 0 or -1 at the end. For example
    /// {0x01,0x00} minus {0x00,0x01} gives {0x00,0xFF} and returns 0.
    /// </summary>
    private static int Subtract(int length, byte[] subtrahend, byte[] target) {
        int borrow = 0;
        for (int i = length - 1; i >= 0; --i) {
            borrow += target[i] - subtrahend[i];
            target[i] = (byte) borrow;
            borrow >>= 8;
        }

        return borrow;
    }
}

/// <summary>
/// Gathers layout items with their widths (from dgzf) before handing them to a target. Items added
/// while an active item is set go to a pending list instead. Flush can then either commit them
/// after the active item or hold them back.
/// </summary>
internal sealed class WeightedItemQueue {
    private readonly System.Collections.Generic.List<LayoutItem2> items = new System.Collections.Generic.List<LayoutItem2>();
    private readonly System.Collections.Generic.List<LayoutItem2> pendingItems = new System.Collections.Generic.List<LayoutItem2>();
    private LayoutItem2 active;
    private LayoutItem2 leading;
    /// <summary>
    /// Width sums are kept beside each list, so GetTotalWidth does not walk the lists.
    /// </summary>
    private float itemsWidth;
    private float pendingWidth;
    private float leadingWidth;

    public WeightedItemQueue() {
    }

    internal void AddItem(LayoutItem2 item) {
        if (this.active != null) {
            this.pendingItems.Add(item);
            this.pendingWidth += item.dgzf();
        } else {
            this.items.Add(item);
            this.itemsWidth += item.dgzf();
        }
    }

    internal void SetLeading(LayoutItem2 item) {
        this.leading = item;
        // Passing null clears both the leading item and its width.
        this.leadingWidth = item == null ? 0.0F : item.dgzf();
    }

    internal void BeginActive(LayoutItem2 item) {
        this.active = item;
        this.pendingWidth = 0.0F;
    }

    /// <summary>
    /// Moves the active item and then the pending items, in arrival order, onto the committed list.
    /// With no active item, only the pending items move.
    /// </summary>
    internal void CommitActive() {
        if (this.active != null) {
            this.items.Add(this.active);
            this.itemsWidth += this.active.dgzf();
            this.active = null;
        }

        foreach (LayoutItem2 item in this.pendingItems) {
            this.items.Add(item);
            this.itemsWidth += item.dgzf();
        }

        this.pendingItems.Clear();
        this.pendingWidth = 0.0F;
    }

    /// <summary>
    /// Emits the leading item first, then the committed items, to target.akov, and returns their
    /// total width, leaving the committed list empty. Example: items 10, active 5, pending 3,
    /// leading 2. Flush(…, false) returns 20 in the order leading, items, active, pending. With
    /// keepPending true it returns 12, and the active and pending items stay.
    /// </summary>
    internal float Flush(LayoutItem2 target, bool keepPending) {
        if (!keepPending)
            this.CommitActive();
        if (this.leading != null) {
            this.items.Insert(0, this.leading);
            this.itemsWidth += this.leadingWidth;
            // Clearing through SetLeading also resets leadingWidth, so the leading item is emitted
            // only once.
            this.SetLeading((LayoutItem2) null);
        }

        foreach (LayoutItem2 item in this.items)
            target.akov(item);
        float width = this.itemsWidth;
        this.items.Clear();
        this.itemsWidth = 0.0F;
        return width;
    }

    internal void Reset() {
        this.items.Clear();
        this.pendingItems.Clear();
        this.active = null;
        this.leading = null;
        this.itemsWidth = 0.0F;
        this.pendingWidth = 0.0F;
        this.leadingWidth = 0.0F;
    }

    internal float GetTotalWidth() {
        // Counts every part still held, including the active and pending items that a Flush with
        // keepPending true leaves behind.
        float activeWidth = this.active == null ? 0.0F : this.active.dgzf();
        return this.itemsWidth + this.leadingWidth + this.pendingWidth + activeWidth;
    }

    internal bool IsWithinLimit() {
        return MathUtil.efpi(this.GetTotalWidth());
    }

    internal bool HasLeading() {
        return this.leading != null;
    }

    internal LayoutItem2 GetLeading() {
        return this.leading;
    }

    internal LayoutItem2 GetActive() {
        return this.active;
    }
}

internal sealed class ParameterDescriptor : FilteredSelector {
    /// <summary>
    /// Passes a fixed looked-up name, true, ValueKind3.cjdk and a rule array built from cjdk, cjdq
    /// and cjdr to the base selector. It adds no behavior of its own.
    /// </summary>
    internal ParameterDescriptor() : base(StringTable2.Lookup(-2076939897), true, ValueKind3.cjdk, ArrayHelper3.CombineRuleArray(new ValueKind3[] {ValueKind3.cjdk, ValueKind3.cjdq, ValueKind3.cjdr})) {
    }
}

/// <summary>
/// Only changes bbdc to return 2; stream and leaveOpen pass straight to BinaryWriter2.
/// </summary>
internal sealed class ArchiveReaderStream : BinaryWriter2 {
    internal ArchiveReaderStream(System.IO.Stream stream, bool leaveOpen) : base(stream, leaveOpen) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int bbdc() {
        return 2;
    }
}

/// <summary>
/// Holds a reader and two colors, and asks reader.bhdu for the bytes on every GetImageData call
/// without caching them.
/// </summary>
internal sealed class EncodedBytesProvider : ImageDescriptor {
    private readonly RecordReader3 reader;
    private readonly ColorValue2 firstColor;
    private readonly ColorValue2 secondColor;

    public EncodedBytesProvider(RecordReader3 reader, ColorValue2 firstColor, ColorValue2 secondColor) : base(reader) {
        this.reader = reader;
        this.firstColor = firstColor;
        this.secondColor = secondColor;
    }

    public override byte[] GetImageData() {
        return this.reader.bhdu(this.firstColor, this.secondColor);
    }
}

/// <summary>
/// An immutable character plus a style. Next gives an upper-case copy and Previous a lower-case
/// copy, both keeping the same style object.
/// </summary>
internal sealed class CasedCharacter : ICharCursor {
    private readonly char character;
    private readonly FontProperties style;

    internal CasedCharacter(char character, FontProperties style) {
        this.character = character;
        this.style = style;
    }

    ICharCursor ICharCursor.Next() {
        return this.ToUpperCase();
    }

    ICharCursor ICharCursor.Previous() {
        return this.ToLowerCase();
    }

    internal CasedCharacter ToUpperCase() {
        // char.ToUpper and char.ToLower follow the current culture's casing rules, so results can
        // differ by culture, for example for 'i' under Turkish culture.
        return new CasedCharacter(char.ToUpper(this.GetCharacter()), this.GetStyle());
    }

    internal CasedCharacter ToLowerCase() {
        return new CasedCharacter(char.ToLower(this.GetCharacter()), this.GetStyle());
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal char GetCharacter() {
        return this.character;
    }

    internal FontProperties GetStyle() {
        return this.style;
    }

    /// <summary>
    /// Wraps this character as the only element of a new run.
    /// </summary>
    internal FieldValue2 ToRun() {
        return new FieldValue2(new CasedCharacter[] {this});
    }

    /// <summary>
    /// A null character with a freshly constructed FontProperties.
    /// </summary>
    internal static readonly CasedCharacter Empty = new CasedCharacter('\0', new FontProperties());

    public char GetSymbol() {
        return this.GetCharacter();
    }
}

/// <summary>
/// Base for types identified by a KeyObject. Equals(KeyedEntity) returns false for null and true
/// for the same reference, and otherwise compares the two keys with ==.
/// </summary>
internal abstract class KeyedEntity : System.IEquatable<KeyedEntity> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly KeyObject key;

    protected KeyedEntity(KeyObject key) {
        this.key = key;
    }

    public KeyObject GetKey() {
        return this.key;
    }

    public virtual bool Equals(KeyedEntity other) {
        if (other == null)
            return false;

        if ((object) this == (object) other)
            return true;

        return this.GetKey() == other.GetKey();
    }
}

internal sealed class QuadrilateralShape : SeriesBase {
    /// <summary>
    /// Passes LayoutKind.Quadrilateral, source and 6 to the base series.
    /// </summary>
    public QuadrilateralShape(BlockSource source) : base(LayoutKind.Quadrilateral, source, 6) {
    }

    /// <summary>
    /// Produces four corners: the point from cqft().GetMargins().cjbr() first, followed by the
    /// first three input points. The input must therefore hold at least three points, and any
    /// beyond those are ignored.
    /// </summary>
    protected override System.Drawing.PointF[] TransformPoints(ItemList<System.Drawing.PointF> points) {
        return new System.Drawing.PointF[] {
            this.cqft().GetMargins().cjbr(), points[0], points[1], points[2]
        };
    }
}
