internal sealed partial class FixedKeyCipher : CipherBase4
{
    /// <summary>
    /// Holds a BlockCipher reference that none of the members shown here read or assign.
    /// </summary>
    private BlockCipher _key;
    /// <summary>
    /// Holds KeyLength bytes that every constructor fills. CopyTo and ToArray expose these bytes,
    /// and Encrypt passes them to CipherTables.Process at offset 0.
    /// </summary>
    private readonly byte[] _counter = new byte[KeyLength];
    /// <summary>
    /// Fills the whole buffer from the random source through CipherTables.Fill.
    /// </summary>
    public FixedKeyCipher(RandomSource3 random) : base(true)
    {
        CipherTables.Fill(random, _counter);
    }
    /// <summary>
    /// Chains through CheckKey, so an array whose length is not KeyLength throws ArgumentException
    /// before the copy at index 0 runs.
    /// </summary>
    public FixedKeyCipher(byte[] counter) : this(CheckKey(counter), 0)
    {
    }
    /// <summary>
    /// Copies KeyLength bytes starting at index. Array.Copy throws if fewer than index + KeyLength
    /// bytes are available, for example when index is 2 and the array holds KeyLength bytes.
    /// </summary>
    public FixedKeyCipher(byte[] counter, int index) : base(true)
    {
        global::System.Array.Copy(counter, index, _counter, 0, KeyLength);
    }
    public FixedKeyCipher(global::System.IO.Stream stream) : base(true)
    {
        // Compares the count returned by Guard.CheckBuffer with KeyLength. Any other count ends
        // construction with EndOfStreamException.
        if (KeyLength != Guard.CheckBuffer(stream, _counter))
        {
            throw new global::System.IO.EndOfStreamException(StringTable2.Lookup(-2077760080));
        }
    }
    /// <summary>
    /// Static readonly fields are set during type initialization, before any instance field
    /// initializer runs, so _counter is always created with this length.
    /// </summary>
    public static readonly int KeyLength = CipherTables.ThirdLimit;
    public static readonly int NonceLength = CipherTables.FourthLimit;
    /// <summary>
    /// Writes all KeyLength bytes into counter starting at index, so the target needs at least
    /// index + KeyLength bytes of room.
    /// </summary>
    public void CopyTo(byte[] counter, int index)
    {
        global::System.Array.Copy(_counter, 0, counter, index, KeyLength);
    }
    public byte[] ToArray()
    {
        return ByteArrayHelper.Clone(_counter);
    }
    /// <summary>
    /// Creates an engine and fills a SecondLimit-sized buffer with engine.Update. It then checks
    /// the arguments for the chosen mode and hands _counter, that buffer and the arguments to the
    /// matching CipherTables.Process overload.
    /// </summary>
    public void Encrypt(CipherTables.CipherMode mode, byte[] key, byte[] iv, int feedback, int blockSize, byte[] oid, int features)
    {
        BlockCipher engine = CreateEngine();
        // This local buffer is separate from the _counter field and is passed to Process as its
        // second array.
        byte[] counter = new byte[CipherTables.SecondLimit];
        engine.Update(counter, 0);
        switch (mode)
        {
            case CipherTables.CipherMode.Context:
                if (key == null)
                {
                    throw new global::System.ArgumentNullException(StringTable2.Lookup(-2077760005));
                }
                // Limits key to 255 bytes. A 255-byte or empty key passes, and a 256-byte key
                // throws.
                if (key.Length > 0xFF)
                {
                    throw new global::System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760016));
                }
                CipherTables.Process(_counter, 0, counter, 0, key, iv, feedback, blockSize, oid, features);
                return;
            case CipherTables.CipherMode.Prehash:
                if (key == null)
                {
                    throw new global::System.ArgumentNullException(StringTable2.Lookup(-2077760019));
                }
                if (key.Length > 0xFF)
                {
                    throw new global::System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760486));
                }
                // Prehash also requires blockSize to equal CipherTables.FirstLimit. This overload
                // of Process takes no blockSize.
                if (CipherTables.FirstLimit != blockSize)
                {
                    throw new global::System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760489));
                }
                CipherTables.Process(_counter, 0, counter, 0, key, iv, feedback, oid, features);
                return;
            // Any mode value other than Context or Prehash is rejected.
            default:
                throw new global::System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760500));
        }
    }
    /// <summary>
    /// Reads a value from counter at offset 0 through CipherTables.Read and wraps it in a new
    /// BlockCipher.
    /// </summary>
    private static BlockCipher ConvertCounter(byte[] counter)
    {
        return new BlockCipher(CipherTables.Read(counter, 0));
    }
    /// <summary>
    /// Returns the same array it received, so it can be used inline in a constructor chain.
    /// </summary>
    private static byte[] CheckKey(byte[] key)
    {
        if (key.Length != KeyLength)
        {
            throw new global::System.ArgumentException(StringTable2.Lookup(-2077760819) + KeyLength.ToString(), StringTable2.Lookup(-2077760455));
        }
        return key;
    }
}
/// <summary>
/// Sets one side of a cell's padding from an evaluated result. The value must parse as an indent
/// first, and the side is picked by comparing GetProperty() with four looked-up names. A failed
/// parse or a name that matches none of them leaves format unchanged.
/// </summary>
internal class MessageExceptionBase : PaddingApplierBase
{
    internal MessageExceptionBase(string topic) : base(topic)
    {
    }
    internal override void ApplyPadding(EvalResult result, ZenbeMex.Tables.CellFormat format)
    {
        double indentValue;
        if (PaddingApplierBase.TryParseIndentValue(result.GetValue(), out indentValue))
        {
            string property = GetProperty();
            // The comparisons run in order and the first match wins, so at most one padding side
            // is written per call.
            if (property == StringTable2.Lookup(-2076439950))
            {
                format.TopPadding = indentValue;
            }
            else if (property == StringTable2.Lookup(-2076439990))
            {
                format.RightPadding = indentValue;
            }
            else if (property == StringTable2.Lookup(-2076440006))
            {
                format.BottomPadding = indentValue;
            }
            else if (property == StringTable2.Lookup(-2076440031))
            {
                format.LeftPadding = indentValue;
            }
        }
    }
}
/// <summary>
/// Wraps an ArgumentList and returns it unchanged from GetContent.
/// </summary>
internal class SequenceBase : NodeBase2
{
    private ArgumentList _id;
    internal SequenceBase(ArgumentList id)
    {
        this._id = id;
    }
    /// <summary>
    /// Takes over the other instance's _id instead of building a new list.
    /// </summary>
    internal SequenceBase(SequenceBase identifiers)
    {
        this._id = identifiers._id;
    }
    public SequenceBase(params ContentKey[] oid) : this(new ValueCollection2((NodeBase2[])oid))
    {
    }
    /// <summary>
    /// Returns null for null and returns an existing SequenceBase itself rather than a new wrapper.
    /// Any other object is converted with ArgumentList.FromObject.
    /// </summary>
    public static SequenceBase Wrap(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        SequenceBase identifiers = obj as SequenceBase;
        if (identifiers != null)
        {
            return identifiers;
        }
        return new SequenceBase(ArgumentList.FromObject(obj));
    }
    /// <summary>
    /// Wrap and WrapAlternate differ only in the ArgumentList reader they call, FromStream or
    /// ReadFromStream. Both pass tagged through unchanged.
    /// </summary>
    public static SequenceBase Wrap(SourceStream o, bool tagged)
    {
        return new SequenceBase(ArgumentList.FromStream(o, tagged));
    }
    public static SequenceBase WrapAlternate(SourceStream o, bool tagged)
    {
        return new SequenceBase(ArgumentList.ReadFromStream(o, tagged));
    }
    public override AsnObject GetContent()
    {
        return _id;
    }
}
/// <summary>
/// Holds a transform matrix and an order mode that are read from the parser's parameters when the
/// record is created.
/// </summary>
internal sealed class RecordHeader8 : RecordParser4
{
    private TransformMatrix _header;
    private MatrixOrderMode _kind;
    public RecordHeader8()
    {
    }
    protected override void OnCreated()
    {
        // The matrix is read before the Int32 that gives the kind.
        SetHeader(GetParameters().ReadMatrix());
        // Casting an int to an enum accepts any value, so a number outside MatrixOrderMode's named
        // members is stored as is.
        SetKind((MatrixOrderMode)GetParameters().ReadInt32());
    }
    public TransformMatrix Header()
    {
        return this._header;
    }
    private void SetHeader(TransformMatrix value)
    {
        this._header = value;
    }
    public MatrixOrderMode Kind()
    {
        return this._kind;
    }
    private void SetKind(MatrixOrderMode value)
    {
        this._kind = value;
    }
}
internal static class MessageFormatter2
{
    /// <summary>
    /// Passes name as the single format argument to the looked-up format string.
    /// </summary>
    internal static string FormatMessage(string name)
    {
        return string.Format(StringTable2.Lookup(-2076803642), name);
    }
}
internal static class CompressionStreamFactory
{
    /// <summary>
    /// The data flag chooses the stream type: false gives BlockStream and true gives
    /// StreamAdapter2. Both get num and false.
    /// </summary>
    internal static global::System.IO.Stream CreateStream(global::System.IO.Stream output, int num, bool data)
    {
        if (!data)
        {
            return new BlockStream(output, num, false);
        }
        return new StreamAdapter2(output, num, false);
    }
    /// <summary>
    /// Without num, false gives DecompressionStream and true gives ArchiveStream.
    /// </summary>
    internal static global::System.IO.Stream CreateStream(global::System.IO.Stream output, bool data)
    {
        if (!data)
        {
            return new DecompressionStream(output);
        }
        return new ArchiveStream(output);
    }
}
/// <summary>
/// Stores four text properties and a custom-property dictionary, each behind a getter/setter method
/// pair, and reports whether all of them are blank.
/// </summary>
internal sealed class DocumentProperties
{
		#region Fields
		private string _title;
		private string _author;
		private string _subject;
		private string _keywords;
		private System.Collections.Generic.Dictionary<string, string> _customProperties;
		#endregion
		#region Constructors
		public DocumentProperties()
		{
		}
		#endregion
		#region Methods
    public string Title()
    {
        return _title;
    }
    public void Title(string value)
    {
        _title = value;
    }
    public string Author()
    {
        return _author;
    }
    public void Author(string value)
    {
        _author = value;
    }
    public string Subject()
    {
        return _subject;
    }
    public void Subject(string value)
    {
        _subject = value;
    }
    public string Keywords()
    {
        return _keywords;
    }
    public void Keywords(string value)
    {
        _keywords = value;
    }
    public System.Collections.Generic.Dictionary<string, string> CustomProperties()
    {
        return _customProperties;
    }
    public void CustomProperties(System.Collections.Generic.Dictionary<string, string> value)
    {
        _customProperties = value;
    }
    /// <summary>
    /// Returns true only when all four strings are null, empty or whitespace and the dictionary is
    /// null or has no entries. A title of " " with an empty dictionary gives true, and a single
    /// custom entry gives false.
    /// </summary>
    public bool IsEmpty()
    {
        return string.IsNullOrWhiteSpace(Title()) && string.IsNullOrWhiteSpace(Author()) && string.IsNullOrWhiteSpace(Subject()) && string.IsNullOrWhiteSpace(Keywords()) && (CustomProperties() == null || CustomProperties().Count == 0);
    }
		#endregion
}
/// <summary>
/// Turns decoded Y, Cb and Cr component planes into red, green and blue planes. The constructor
/// accepts one or three components. ApplyTransform pulls each component from Source into integer or
/// float buffers, depending on original.Kind(), and converts the three planes together with a
/// Convert overload. It then hands the requested component's samples back on original.
/// </summary>
internal sealed class YCbCrToRgbFilter : ComponentTransformBase
{
    protected internal YCbCrToRgbFilter(IExtendedCounterSet parser, DecodeContext paper) : base(parser, paper)
    {
        // Validates immediately, so an instance with 2 or 4 components is never created.
        this.ValidateComponentCount();
    }
    /// <summary>
    /// These coefficients are static and not readonly, so assigning one changes the conversion for
    /// every instance. With them, R = Y + 1.402·Cr, G = Y − 0.34413·Cb − 0.71414·Cr and B = Y +
    /// 1.772·Cb.
    /// </summary>
    protected internal static float RedFromY = 1f;
    protected internal static float RedFromCb = 0f;
    protected internal static float RedFromCr = 1.402f;
    protected internal static float GreenFromY = 1f;
    protected internal static float GreenFromCb = -0.34413f;
    protected internal static float GreenFromCr = -0.71414f;
    protected internal static float BlueFromY = 1f;
    protected internal static float BlueFromCb = 1.772f;
    protected internal static float BlueFromCr = 0f;
    public static IExtendedCounterSet Create(IExtendedCounterSet parser, DecodeContext paper)
    {
        return new YCbCrToRgbFilter(parser, paper);
    }
    /// <summary>
    /// Logs the message at level 3 before throwing ValidationException3 with the same text.
    /// </summary>
    private void ValidateComponentCount()
    {
        if (ComponentCount != 1 && ComponentCount != 3)
        {
            string message = StringTable2.Lookup(-2076489936) + ComponentCount.ToString() + StringTable2.Lookup(-2076491103);
            Logger2.GetInstance().Log(3, message);
            throw new ValidationException3(message);
        }
    }
    /// <summary>
    /// For every component, copies original's attributes into all four buffer sets. It then
    /// accumulates input into the float buffers when Kind() is 4 and into the int buffers
    /// otherwise. Kind 3 and kind 4 each fill their outputs. For any other kind, original only
    /// receives the Alignment and Offset reset at the end.
    /// </summary>
    public override PixelFormatBase ApplyTransform(PixelFormatBase original, int index)
    {
        int inverted = original.Kind();
        for (int i = 0; i < ComponentCount; i++)
        {
            ComponentTransformBase.CopyAttributes((PixelFormatBase)IntOutputs[i], original);
            ComponentTransformBase.CopyAttributes((PixelFormatBase)FloatOutputs[i], original);
            ComponentTransformBase.CopyAttributes((PixelFormatBase)IntInputs[i], original);
            ComponentTransformBase.CopyAttributes((PixelFormatBase)FloatInputs[i], original);
            if (inverted == 4)
            {
                FloatInputs[i] = (FloatBuffer)Source.Accumulate((PixelFormatBase)FloatInputs[i], i);
            }
            else
            {
                IntInputs[i] = (IntRaster)Source.Accumulate((PixelFormatBase)IntInputs[i], i);
            }
        }
        if (inverted == 3)
        {
            if (ComponentCount == 1)
            {
                // With a single component nothing is converted: the input buffer itself becomes
                // the output.
                IntOutputs[index] = IntInputs[index];
            }
            else
            {
                // Convert replaces the whole output array, so all three planes are produced in one
                // call even though only index is handed back.
                IntOutputs = Convert(IntInputs);
            }
            original.IsCompressed = IntInputs[index].IsCompressed;
            original.Kind(IntOutputs[index].Payload());
        }
        if (inverted == 4)
        {
            if (ComponentCount == 1)
            {
                FloatOutputs[index] = FloatInputs[index];
            }
            else
            {
                FloatOutputs = Convert(FloatInputs);
            }
            original.IsCompressed = FloatInputs[index].IsCompressed;
            original.Kind(FloatOutputs[index].Payload());
        }
        // These offset fields are set after the payload has been replaced: Alignment becomes 0 and
        // Offset becomes Stride.
        original.Alignment = 0;
        original.Offset = original.Stride;
        return original;
    }
    public override PixelFormatBase Transform(PixelFormatBase original, int index)
    {
        return ApplyTransform(original, index);
    }
    /// <summary>
    /// Requires exactly three planes. The sample count comes from plane 0 alone (Dpi × Stride; for
    /// example 2 × 4 gives 8 samples) and is used for all three planes. Each input is read starting
    /// at its own Alignment, and each output is written from position 0.
    /// </summary>
    private static FloatBuffer[] Convert(FloatBuffer[] original)
    {
        if (original.Length != 3)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076489865));
        }
        int index;
        int csi;
        float[][] data;
        FloatBuffer[] converted;
        float[][] negative;
        int pels = original[0].Dpi * original[0].Stride;
        converted = new FloatBuffer[3];
        negative = new float[3][];
        data = new float[3][];
        for (csi = 0; csi < 3; csi++)
        {
            data[csi] = original[csi].GetSamples();
            converted[csi] = new FloatBuffer();
            ComponentTransformBase.CopyAttributes((PixelFormatBase)converted[csi], (PixelFormatBase)original[csi]);
            converted[csi].Alignment = original[csi].Alignment;
            negative[csi] = new float[pels];
            converted[csi].Kind(negative[csi]);
        }
        for (index = 0; index < pels; index++)
        {
            negative[0][index] = RedFromY * data[0][original[0].Alignment + index] + RedFromCb * data[1][original[1].Alignment + index] + RedFromCr * data[2][original[2].Alignment + index];
            negative[1][index] = GreenFromY * data[0][original[0].Alignment + index] + GreenFromCb * data[1][original[1].Alignment + index] + GreenFromCr * data[2][original[2].Alignment + index];
            negative[2][index] = BlueFromY * data[0][original[0].Alignment + index] + BlueFromCb * data[1][original[1].Alignment + index] + BlueFromCr * data[2][original[2].Alignment + index];
        }
        return converted;
    }
    /// <summary>
    /// Works the same way as the float overload, but the cast truncates toward zero. Y=100, Cb=10,
    /// Cr=20 gives R = 128.04 → 128, G = 82.28 → 82 and B = 117.72 → 117.
    /// </summary>
    private static IntRaster[] Convert(IntRaster[] original)
    {
        if (original.Length != 3)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076489865));
        }
        int index;
        int csi;
        int[][] data;
        IntRaster[] converted;
        int[][] negative;
        int pels = original[0].Dpi * original[0].Stride;
        converted = new IntRaster[3];
        negative = new int[3][];
        data = new int[3][];
        for (csi = 0; csi < 3; csi++)
        {
            data[csi] = original[csi].GetPixels();
            converted[csi] = new IntRaster();
            ComponentTransformBase.CopyAttributes((PixelFormatBase)converted[csi], (PixelFormatBase)original[csi]);
            converted[csi].Alignment = original[csi].Alignment;
            negative[csi] = new int[pels];
            converted[csi].Kind(negative[csi]);
        }
        for (index = 0; index < pels; index++)
        {
            negative[0][index] = (int)(RedFromY * data[0][original[0].Alignment + index] + RedFromCb * data[1][original[1].Alignment + index] + RedFromCr * data[2][original[2].Alignment + index]);
            negative[1][index] = (int)(GreenFromY * data[0][original[0].Alignment + index] + GreenFromCb * data[1][original[1].Alignment + index] + GreenFromCr * data[2][original[2].Alignment + index]);
            negative[2][index] = (int)(BlueFromY * data[0][original[0].Alignment + index] + BlueFromCb * data[1][original[1].Alignment + index] + BlueFromCr * data[2][original[2].Alignment + index]);
        }
        return converted;
    }
    /// <summary>
    /// Builds a bracketed description with the component count, followed by one line per component
    /// that shows Source's Clip and Resize values for that index.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(StringTable2.Lookup(-2076491234)).Append(System.Convert.ToString(ComponentCount));
        System.Text.StringBuilder csis = new System.Text.StringBuilder();
        for (int csi = 0; csi < ComponentCount; csi++)
        {
            csis.Append(StringTable2.Lookup(-2076937265)).Append(StringTable2.Lookup(-2076491040)).Append(System.Convert.ToString(csi)).Append(StringTable2.Lookup(-2076490473)).Append(((ICounterSet)Source).Clip(csi)).Append(StringTable2.Lookup(-2076844183)).Append(((ICounterSet)Source).Resize(csi)).Append(')').Append(ComponentTransformBase.LineBreak);
        }
        System.Text.StringBuilder str = new System.Text.StringBuilder(StringTable2.Lookup(-2076489828));
        str.Append(result).Append(ComponentTransformBase.LineBreak);
        str.Append(csis).Append(StringTable2.Lookup(-2076937265));
        return str.Append(']').ToString();
    }
}
