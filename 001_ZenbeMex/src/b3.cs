/*
 * Holds largely independent internal helpers. They include a loader that buffers a whole stream
 * for one code page, an integer 5/3 lifting wavelet that interleaves two coefficient runs, small
 * holders and wrappers, a 12-bit sample packer, a uint serializer, and a parser for a four-segment
 * table. The largest piece is an encrypting writer. Protect derives a key and certificate data,
 * and WriteStream nests several buffer layers, writes the converted key items and returns a stream
 * that tees deflated data into a cipher. That stream finishes its work only when disposed: it
 * closes the layers in a fixed order and saves the cipher's digest into the outer layer.
 */
using System;
using System.IO;

/// <summary>
/// Loader for the code-page entry kind; it decodes only while the stored code page equals "_1252"
/// ignoring case, and it offers no seeking and no header.
/// </summary>
internal sealed class ContentLoader : DecoderBase3
{
    /// <summary>
    /// Starts as "_1252" and is replaced by ReadMediaType with any non-blank "Default" item; Decode
    /// reads it on every call.
    /// </summary>
    private string codePage;

    internal ContentLoader(DocumentLoader loader) : base(EntryKind.CodePage, loader)
    {
        codePage = "_1252";
    }

    
    internal override bool CanSeek()
    {
        return false;
    }

    
    /// <summary>
    /// Throws on every call, so callers must never ask this loader for a header.
    /// </summary>
    internal override NamedItemCollection CreateHeader()
    {
        throw new System.InvalidOperationException("Code page strings must be treated as unsigned and not be assigned to a property");
    }

    /// <summary>
    /// Reads the rest of the source into memory and wraps it in a ByteReader3, so the whole
    /// remaining input is held at once.
    /// </summary>
    internal override BitmapSourceBase Decode(Stream source)
    {
        if (String.Equals(codePage,"_1252",StringComparison.OrdinalIgnoreCase))
        {
            // source.Length only sizes the initial buffer, but reading it on a stream that cannot
            // report its length throws before any copy happens.
            var buffer = new MemoryStream((int)source.Length);
            source.CopyTo(buffer);
            return new ByteReader3(buffer, null);
        }
        // Any other code page, including one set by ReadMediaType, ends here with an empty
        // message.
        throw new NotSupportedException(String.Empty);
    }

    /// <summary>
    /// Looks up "Default" with a null fallback; a missing, empty or whitespace-only value leaves
    /// the current code page in place.
    /// </summary>
    internal override void ReadMediaType(NamedItemCollection items)
    {
        var value = items.GetItem("Default", null);

        if (!String.IsNullOrWhiteSpace(value))
            codePage = value;
    }
}

/// <summary>
/// Integer 5/3 lifting wavelet whose two passes merge a pair of coefficient runs into one
/// interleaved output, using arithmetic shifts for the rounding divisions and mirroring at both
/// ends.
/// </summary>
internal sealed class LiftingWavelet2 : IntArrayTransform
{
    public LiftingWavelet2()
    {
    }

    
    public override int GetColumnCount()
    {
        return 2;
    }

    
    public override int GetCellCount()
    {
        return 2;
    }

    
    public override int GetPadding()
    {
        return 1;
    }

    
    public override int GetRowCount()
    {
        return 1;
    }

    
    public override int GetMargin()
    {
        return 1;
    }

    
    public override int GetOffset()
    {
        return 1;
    }

    
    public override int GetIndent()
    {
        return 2;
    }

    
    public override int GetSpacing()
    {
        return 2;
    }

    
    public override int GetDepth()
    {
        return TransformDefaults.DecompositionLevels;
    }

    
    public override bool IsMerged()
    {
        return true;
    }

    /// <summary>
    /// Writes source values to even output slots and other values to odd slots, so source needs
    /// ceil(L/2) entries and other floor(L/2), where L is their summed length. Example with source
    /// [10,20] and other [2,4]: out0 = 10-((2+1)&gt;&gt;1) = 9, out2 = 20-((2+4+2)&gt;&gt;2) = 18,
    /// out1 = 2+((9+18)&gt;&gt;1) = 15, out3 = 4+18 = 22.
    /// </summary>
    public override void ApplyForward(int[] source, int sourceOffset, int sourceLength, int sourceStep, int[] other, int otherOffset, int otherLength, int otherStep, int[] output, int outputOffset, int outputStep)
    {
        int outIndex, otherIndex, sourceIndex;
        int length = sourceLength + otherLength;
        int i;
        int outStride = 2 * outputStep;

        sourceIndex = sourceOffset;
        otherIndex = otherOffset;
        outIndex = outputOffset;

        // Addition binds before the shift, so this is (d+1)>>1, which is (2d+2)>>2 with the
        // missing left neighbour mirrored onto d0. A single sample (L of 1) is copied unchanged.
        if (length > 1)
            output[outIndex] = source[sourceIndex] - (other[otherIndex] + 1 >> 1);
        else
            output[outIndex] = source[sourceIndex];

        // Even-slot pass: each interior even sample subtracts the rounded quarter-sum of its two
        // odd neighbours from the other run.
        for (sourceIndex += sourceStep, otherIndex += otherStep, outIndex += outStride, i = 2; i < length - 1; i += 2)
        {
            output[outIndex] = source[sourceIndex] - (other[otherIndex - otherStep] + other[otherIndex] + 2 >> 2);
            sourceIndex += sourceStep;
            otherIndex += otherStep;
            outIndex += outStride;
        }

        // With an odd total length, the last even slot has only a left neighbour, which is counted
        // twice.
        if (length % 2 == 1 && length > 2)
            output[outIndex] = source[sourceIndex] - (2 * other[otherIndex - otherStep] + 2 >> 2);

        // Odd-slot pass runs after all even slots are set, because each odd value adds the halved
        // sum of the finished even outputs on either side.
        for (otherIndex = otherOffset, outIndex = outputOffset + outputStep, i = 1; i < length - 1; i += 2)
        {
            output[outIndex] = other[otherIndex] + (output[outIndex - outputStep] + output[outIndex + outputStep] >> 1);

            otherIndex += otherStep;
            outIndex += outStride;
        }

        // With an even total length, the last odd slot has no right even neighbour, so the left
        // one is used twice and (2x)>>1 reduces to x.
        if (length % 2 == 0 && length > 1)
            output[outIndex] = other[otherIndex] + output[outIndex - outputStep];
    }

    /// <summary>
    /// Mirror-image layout: source fills odd slots and other fills even slots, odd first. Example
    /// with source [10,20] and other [2,4]: out1 = 10-((2+4+2)&gt;&gt;2) = 8, out3 =
    /// 20-((2*4+2)&gt;&gt;2) = 18, out0 = 2+8 = 10, out2 = 4+((8+18)&gt;&gt;1) = 17.
    /// </summary>
    public override void ApplyInverse(int[] source, int sourceOffset, int sourceLength, int sourceStep, int[] other, int otherOffset, int otherLength, int otherStep, int[] output, int outputOffset, int outputStep)
    {
        int outIndex, otherIndex;
        int length = sourceLength + otherLength;
        int i, sourceIndex;
        int outStride = 2 * outputStep;

        for (sourceIndex = sourceOffset, otherIndex = otherOffset, outIndex = outputOffset + outputStep, i = 1; i < length - 1; i += 2)
        {
            output[outIndex] = source[sourceIndex] - (other[otherIndex] + other[otherIndex + otherStep] + 2 >> 2);
            sourceIndex += sourceStep;
            otherIndex += otherStep;
            outIndex += outStride;
        }

        // At even L the last odd slot lacks a right other-run neighbour, so the left one is
        // doubled.
        if (length > 1 && length % 2 == 0)
            output[outIndex] = source[sourceIndex] - (2 * other[otherIndex] + 2 >> 2);

        otherIndex = otherOffset;
        outIndex = outputOffset;

        // The first even slot mirrors its only odd neighbour, so (2x)>>1 becomes plain addition;
        // when L is 1 the lone value is halved instead.
        if (length > 1)
            output[outIndex] = other[otherIndex] + output[outIndex + outputStep];
        else
            output[outIndex] = other[otherIndex] >> 1;

        otherIndex += otherStep;
        outIndex += outStride;
        i = 2;

        for (; i < length - 1; i += 2)
        {
            output[outIndex] = other[otherIndex] + (output[outIndex - outputStep] + output[outIndex + outputStep] >> 1);
            otherIndex += otherStep;
            outIndex += outStride;
        }

        // At odd L the last even slot has only a left odd neighbour.
        if (length % 2 == 1 && length > 1)
            output[outIndex] = other[otherIndex] + output[outIndex - outputStep];
    }

    /// <summary>
    /// Returns true when primaryCount is at least 2 and secondaryCount reaches 1 for an even index
    /// or 2 for an odd one; for example (2,1,0) gives true and (2,1,1) gives false.
    /// </summary>
    public override bool ComputeOffset(int primaryCount, int secondaryCount, int index)
    {
        if (index % 2 == 0)
        {
            if (primaryCount >= 2 && secondaryCount >= 1)
                return true;

            return false;
        }

        if (primaryCount >= 2 && secondaryCount >= 2)
            return true;

        return false;
    }

    
    public override string ToString()
    {
        return "5/3 Integer CDF Wavelet.";
    }
}

/// <summary>
/// Collection of document sources keyed by each source's path and enumerated through the lookup
/// table's values.
/// </summary>
internal sealed class NamedItemCollection2 : System.Collections.Generic.IEnumerable<DocumentSource>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly LookupTable2<DocumentSource>
        items;

    public NamedItemCollection2()
    {
        items = new LookupTable2<DocumentSource>(false);
    }

    /// <summary>
    /// The key is read from the source at insertion time, so a source whose path changes later
    /// stays under its old key.
    /// </summary>
    internal void Add(DocumentSource source)
    {
        items.Add(source.GetPath(), source);
    }

    internal void Remove(string path)
    {
        items.Remove(path);
    }

    [System.Runtime.CompilerServices.IndexerName("fkem")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal DocumentSource this[string path] => items[path];

    /// <summary>
    ///     Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    ///     A <see cref="IEnumerator" /> that can be used to iterate through the collection.
    /// </returns>
    public System.Collections.Generic.IEnumerator<DocumentSource> GetEnumerator()
    {
        return items.GetValues().GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return
            GetEnumerator();
    }
}

/// <summary>
/// Element-wise float division that returns a new tensor and leaves its inputs unchanged; IEEE
/// rules apply, so dividing by zero yields infinity or NaN instead of throwing.
/// </summary>
internal static class SignalMath
{
    /// <summary>
    /// Shapes are checked first, and the result takes the left tensor's shape.
    /// </summary>
    internal static Tensor<float> Divide(Tensor<float> left, Tensor<float> right)
    {
        TensorChecks.EnsureSameShape(left, right);

        float[] leftValues = left.ToArray(true);
        float[] rightValues = right.ToArray(true);
        float[] result = new float[leftValues.Length];

        for (int index = 0; index < leftValues.Length; index++)
            result[index] = leftValues[index] / rightValues[index];

        return new Tensor<float>(result, left.GetShape());
    }

    internal static Tensor<float> Divide(Tensor<float> tensor, float divisor)
    {
        float[] values = tensor.ToArray(true);
        float[] result = new float[values.Length];

        for (int index = 0; index < values.Length; index++)
            result[index] = values[index] / divisor;

        return new Tensor<float>(result, tensor.GetShape());
    }
}

/// <summary>
/// Packs sample pairs into three bytes each as two 12-bit fields, with the first sample's low byte
/// first.
/// </summary>
internal sealed class TwelveBitPacker : ElevenBitPacker
{
    internal TwelveBitPacker(BlockLayoutInfo layout) : base(layout)
    {
    }

    
    /// <summary>
    /// Each sample is masked to 16 bits and passed through BitRotator.Rotate with the codec table
    /// size before being split. A sample's bits 0-7 go to byte 3i and its next nibble to the low
    /// half of byte 3i+1. The partner's low nibble fills the high half of that byte and its bits
    /// 4-11 fill byte 3i+2.
    /// </summary>
    public override byte[] Pack(int size)
    {
        byte[] bytes = new byte[size];
        uint highCallback = (uint)CodecLayout.GetTableSize();

        // Only GetInnerCount()/2 pairs are written, so with an odd inner count the last sample is
        // not packed, and size must be at least three times the pair count.
        for (int i = 0; i < CodecLayout.GetInnerCount() / 2; ++i)
        {
            bytes[3 * i] = (byte)BitRotator.Rotate(Samples[2 * i] & 0xFFFFu, highCallback);
            bytes[3 * i + 1] = (byte)((BitRotator.Rotate(Samples[2 * i] & 0xFFFFu, highCallback) >> 8) | ((BitRotator.Rotate(Samples[2 * i + 1] & 0xFFFFu, highCallback) & 0x0F) << 4));
            bytes[3 * i + 2] = (byte)(BitRotator.Rotate(Samples[2 * i + 1] & 0xFFFFu, highCallback) >> 4);
        }

        return bytes;
    }

    
    /// <summary>
    /// Reverses the byte split: bytes 0x34, 0x62, 0x15 give a first sample of 0x234 (0x34 plus the
    /// low nibble 2 shifted up 8) and a second of 0x156 (the high nibble 6 plus 0x15 shifted up 4).
    /// </summary>
    public override void Unpack(byte[] data)
    {
        for (int i = 0; i < CodecLayout.GetInnerCount() / 2; ++i)
        {
            Samples[2 * i] = (ushort)(data[3 * i] & 0xFF | ((data[3 * i + 1] & 0xFF) & 0x0F) << 8);
            Samples[2 * i + 1] = (ushort)(((data[3 * i + 1] & 0xFF) >> 4) | ((data[3 * i + 2] & 0xFF) & 0xFF) << 4);
        }

        // Clears the final sample slot after the pairs are read, whatever the loop wrote there.
        Samples[CodecLayout.GetCount() - 1] = 0;
    }
}

/// <summary>
/// Adjuster that reports the luminosity blend mode and replaces only kind-1 values with its
/// adjustment.
/// </summary>
internal sealed class ScaleTransform3 : BaseFormat
{
    public ScaleTransform3()
    {
    }

    
    public override BlendMode Mode()
    {
        return BlendMode.Luminosity;
    }

    
    protected override AdjusterBase CreateClone()
    {
        return new ScaleTransform3();
    }

    
    /// <summary>
    /// Kinds other than 1 pass through unchanged.
    /// </summary>
    protected override double Transform(double value, int kind)
    {
        if (kind != 1)
            return value;

        return GetAdjustment();
    }

    
    public override void WriteValue(string name, IDocumentContext2 context)
    {
        AdjusterBase.WriteAdjustment("bm", name, GetAdjustment(), context);
    }
}

/// <summary>
/// Holds one border spec per side, each built from the same property bag with its own line-colour
/// key.
/// </summary>
internal sealed class CellBorders3
{
    internal readonly BorderSpec
        TopBorder;

    internal readonly BorderSpec
        RightBorder;

    internal readonly BorderSpec
        BottomBorder;

    internal readonly BorderSpec
        LeftBorder;

    internal CellBorders3(PropertyBag5 properties)
    {
        TopBorder = new BorderSpec(properties, ZenbeMex.BorderType.Top, "LineTopColor");
        RightBorder = new BorderSpec(properties, ZenbeMex.BorderType.Right, "LineRightColor");
        BottomBorder = new BorderSpec(properties, ZenbeMex.BorderType.Bottom, "LineBottomColor");
        LeftBorder = new BorderSpec(properties, ZenbeMex.BorderType.Left, "LineLeftColor");
    }

    /// <summary>
    /// Copies each side's style onto the matching border of the given collection.
    /// </summary>
    internal void Load(ZenbeMex.BorderCollection borders)
    {
        TopBorder.ApplyStyleTo(borders.Top);
        RightBorder.ApplyStyleTo(borders.Right);
        BottomBorder.ApplyStyleTo(borders.Bottom);
        LeftBorder.ApplyStyleTo(borders.Left);
    }

    /// <summary>
    /// Copies only each side's width onto the given borders.
    /// </summary>
    internal void Save(ZenbeMex.BorderCollection borders)
    {
        TopBorder.ApplyWidthTo(borders.Top);
        RightBorder.ApplyWidthTo(borders.Right);
        BottomBorder.ApplyWidthTo(borders.Bottom);
        LeftBorder.ApplyWidthTo(borders.Left);
    }

    internal bool HasBorders()
    {
        return TopBorder.HasVisibleBorder() || RightBorder.HasVisibleBorder() || BottomBorder.HasVisibleBorder() || LeftBorder.HasVisibleBorder();
    }

    /// <summary>
    /// True when any side has a visible border or any side carries a width.
    /// </summary>
    internal bool HasChanges()
    {
        return HasBorders() || TopBorder.HasWidth() || RightBorder.HasWidth() || BottomBorder.HasWidth() || LeftBorder.HasWidth();
    }
}

/// <summary>
/// Builds an encrypting output stream; the compression level and format switch must be set before
/// Protect, because WriteStream reads them when it builds the stream.
/// </summary>
internal sealed class ProtectedStreamWriter : EncryptorBase
{
    private int compressionLevel;
    private bool useAlternateFormat;

    public ProtectedStreamWriter()
    {
    }

    public ProtectedStreamWriter(RandomSource3 random) : base(random)
    {
    }


    public void SetCompressionLevel(int level)
    {
        compressionLevel = level;
    }

    public void SetAlternateFormat(bool value)
    {
        useAlternateFormat = value;
    }


    /// <summary>
    /// A fresh salt from the generator feeds both the key derivation and the recipient info, and
    /// the certificate chain is then built from the key and that recipient.
    /// </summary>
    private System.IO.Stream Protect(System.IO.Stream output, string algorithm, KeyGeneratorBase generator)
    {
        byte[] salt = generator.GenerateSalt();

        var key = ByteDecoder.DeriveKey(algorithm, salt);

        var recipient = CreateRecipientInfo(algorithm, salt);
        CertificateChain chain;
        ICipherParameters parameters;
        chain = CreateCertificateChain(algorithm, key, recipient, out parameters);

        // Every converter turns the key into one item. Its crypto or unsupported-feature failure
        // is rethrown as a MailMergeException with its own resource key, which stops the loop.
        ItemList5 items = new ItemList5(Converters.Count);

        foreach (IConverter2 converter in Converters)
            try
            {
                items.Add(
                    (NodeBase2)converter.Convert(key, RandomSource));
            }
            catch (CryptoException2 ex)
            {
                throw new MailMergeException("ST_CryptProviderFailure", ex);
            }
            catch (UnsupportedFeatureException ex)
            {
                throw new MailMergeException("ST_ContextCryptAlgorithmError", ex);
            }

        return WriteStream(output, chain, (ICipherParameters)key, items);
    }

    /// <summary>
    /// Nests the layers in order: root on the output, then outer on root, then inner on outer's
    /// content stream, then deflate on inner. The returned stream keeps them all open until it is
    /// disposed.
    /// </summary>
    protected System.IO.Stream WriteStream(System.IO.Stream output, CertificateChain chain, ICipherParameters parameters, ItemList5 items)
    {
        try
        {
            FixedBufferStream outer;
            FixedBufferStream root = new FixedBufferStream(output);
            root.Save(
                BuiltInStyles.TableStyle);

            // The outer layer receives a header before the items and then the certificate chain
            // after them, so the write order here fixes the layout.
            outer = new FixedBufferStream(root.GetStream(), 0, true);

            outer.Save((AsnObject)new HeaderBlock(SignedAttribute.GetCategoryValue(null)));


            System.IO.Stream content = outer.GetStream();

            // The format switch chooses which writer serialises the items into the content stream.
            NodeWriterBase selectedWriter;
            if (!useAlternateFormat)
                selectedWriter = new MemoryStreamWriter(content);
            else
                selectedWriter = new ReadBufferStream(content);

            NodeWriterBase writer = selectedWriter;

            // The writer is disposed even if saving an item fails, and always before the chain is
            // written to outer.
            try
            {
                foreach (NodeBase2 item in items)
                    writer.Save(item);
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            outer.Save((NodeBase2)chain);

            FixedBufferStream inner = new FixedBufferStream(content);
            inner.Save(
                BuiltInStyles.TitleStyle);

            DeflateStreamWriter deflate = new DeflateStreamWriter(inner.GetStream(), 0, true);
            System.IO.Stream compressed = deflate.Open(compressionLevel);

            // The cipher comes from the chain's certificate and is keyed with the parameters
            // passed in; writes then go through a tee to both the deflate stream and a sink that
            // feeds the cipher.
            ITextStream cipher = PackageReader3.CreateCipher(chain.GetCertificate());
            cipher.Attach(parameters);

            return new ProtectedStreamWriter.ProtectedStream(new TeeStream2(compressed,
                    new ByteSinkStream2(cipher)), cipher, root, outer,
                inner, deflate);
        }
        catch (RenderException2 ex)
        {
            throw new MailMergeException("ST_ContextDecryptionFailed", ex);
        }
        catch (CryptoException2 ex)
        {
            throw new MailMergeException("ST_CryptProviderFailure", ex);
        }
        catch (IOException ex)
        {
            throw new MailMergeException("ST_ContextDecryptionFailed",
                ex);
        }
    }

    /// <summary>
    /// Sizes the generator with its default strength before it produces the salt.
    /// </summary>
    public System.IO.Stream Protect(System.IO.Stream output, string algorithm)
    {
        var generator = NameRegistry2.CreateFromName(algorithm);
        generator.Init(
            new CountedItem(RandomSource,
                generator.GetDefaultStrength()));
        return Protect(output, algorithm, generator);
    }

    /// <summary>
    /// Like the overload above, but the caller chooses the generator's strength.
    /// </summary>
    public System.IO.Stream Protect(System.IO.Stream output, string algorithm, int strength)
    {
        var generator = NameRegistry2.CreateFromName(algorithm);
        generator.Init(new CountedItem(RandomSource, strength));
        return Protect(output, algorithm, generator);
    }

    /// <summary>
    ///     Stream that encrypts data.
    /// </summary>
    private sealed class ProtectedStream : ByteStream
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly
            System.IO.Stream target;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly ITextStream
            cipher;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly FixedBufferStream
            root;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly FixedBufferStream
            outer;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly FixedBufferStream
            inner;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly DeflateStreamWriter
            deflate;

        public ProtectedStream(System.IO.Stream target, ITextStream cipher, FixedBufferStream root, FixedBufferStream outer, FixedBufferStream inner, DeflateStreamWriter deflate)
        {
            this.target = target;
            this.cipher = cipher;
            this.root = root;
            this.outer = outer;
            this.inner = inner;
            this.deflate = deflate;
        }


        /// <summary>
        /// All writes go to the tee, so each byte reaches both the deflate stream and the cipher
        /// sink.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            target.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            target.WriteByte(value);
        }


        /// <summary>
        /// Disposing is what finishes the output. The tee, deflate and inner layers close first.
        /// The cipher's digest is then computed after all data has passed through the cipher sink
        /// and saved into outer, and only then are outer and root closed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                target.Dispose();
                deflate.Dispose();
                inner.Dispose();
                byte[] digest = PackageReader3.Finish(cipher);
                outer.Save(new ByteSequence(digest));
                outer.Dispose();
                root.Dispose();
            }


            base.Dispose(disposing);
        }
    }
}

/// <summary>
/// Wraps a data node so its value is converted to the type described by the handle; other queries
/// are answered by the handle.
/// </summary>
internal sealed class TypeConvertingWrapper : IDataNode
{
    private readonly EvaluatorHandle handle;
    private readonly IDataNode inner;

    private TypeConvertingWrapper(EvaluatorHandle handle, IDataNode inner) : base(handle.GetTypeName())
    {
        this.handle = handle;
        this.inner = inner;
    }

    /// <summary>
    /// Accepts a null handle or an inner node whose type is assignable to the handle's; otherwise
    /// it throws with both type names.
    /// </summary>
    internal static TypeConvertingWrapper Create(EvaluatorHandle handle, IDataNode inner)
    {
        if (!(handle.IsNull() || TypeConversionRules.IsAssignable((Argument2)inner,
                (Argument2)handle)))
            throw new CryptoException(String.Format("Value is not valid for UIName {0}.\nValues currently supported - {1}", inner.GetTypeName(), handle.GetTypeName()));

        return new TypeConvertingWrapper(handle, inner);
    }

    /// <summary>
    /// The inner value is computed before the null check, so inner.ConvertValue still runs when the
    /// result is null.
    /// </summary>
    public override object ConvertValue()
    {
        object value = inner.ConvertValue();

        if (handle.IsNull())
            return null;

        return ParameterBinder.ConvertValue(value, (Argument2)inner, (Argument2)handle);
    }

    
    internal override MemberKind Metadata()
    {
        throw new System.NotSupportedException();
    }

    
    public override object GetValue()
    {
        return handle.GetValue();
    }

    
    public override object GetDefault()
    {
        return handle.GetDefault();
    }

    
    internal override bool IsReadOnly()
    {
        return handle.IsReadOnly();
    }

    
    public override bool IsNullable()
    {
        return handle.IsNullable();
    }

    
    internal override object RawState()
    {
        return handle.RawState();
    }

    public override bool IsNull()
    {
        return handle.IsNull();
    }
}

/// <summary>
/// Serializer for uint values that turns packing on when constructed.
/// </summary>
internal sealed class UIntSerializer : SerializerBase<uint>
{
    public UIntSerializer()
    {
        SetPacked(true);
    }


    public override uint ReadValue6(ref Reader2 reader, System.Type type, SerializationContext context)
    {
        return reader.ReadUInt32();
    }

    public override void WriteValue(ValueWriter writer, uint value, SerializationContext context)
    {
        writer.WriteUInt64(value);
    }


    internal override uint ReadElement(ref Reader2 reader, System.Type type, SerializationContext context)
    {
        return reader.ReadFixedUInt32();
    }

    internal override void WriteElement(ValueWriter writer, uint value, SerializationContext context, bool isRoot)
    {
        writer.WriteFixedUInt32(value);
    }


    /// <summary>
    /// A string token is read as a fixed 32-bit value only when bit 1 of the schema is set; every
    /// other case uses the plain 32-bit read.
    /// </summary>
    internal override uint ReadPacked(ref Reader2 reader, SchemaContext schema, SerializationContext context)
    {
        if ((reader.GetTokenKind() == ValueKind2.String) && ((1 & (int)schema) != 0))
            return reader.ReadFixedUInt32();

        return reader.ReadUInt32();
    }

    /// <summary>
    /// Bit 2 of the schema selects the signed 64-bit write; for example, a schema value of 3 writes
    /// signed and a value of 1 writes unsigned.
    /// </summary>
    internal override void WritePacked(ValueWriter writer, uint value, SchemaContext schema)
    {
        if ((2 & (int)schema) != 0)
            writer.WriteInt64(value);
        else
            writer.WriteUInt64(value);
    }


    internal override ConfigNode GetSchemaType(SchemaContext schema)
    {
        return BuildNode(SchemaType.Int32, schema, false);
    }
}

/// <summary>
/// Field handler that records the named source spans into the context's sections.
/// </summary>
internal sealed class ValueApplier : FieldHandlerBase3
{
    public ValueApplier()
    {
    }


    /// <summary>
    /// Spans without a name are skipped; a span named "CustomSection" marks the context as custom
    /// and is still added to the sections with its length.
    /// </summary>
    protected override void ApplyAttribute(FieldContext context, int index)
    {
        SourceSpan span = context.GetDocument().GetSourceMap().GetSpan(index);

        if (span.GetName() != null)
        {
            if (span.GetName() ==
                "CustomSection")
                context.SetCustom(true);

            context.GetSections().Add(span.GetName(),
                span.GetLength());
        }
    }
}

/// <summary>
/// Keeps a fixed-size set of float values and flags, and raises change events through public
/// handler fields.
/// </summary>
internal abstract class ObservableDocumentBase : IHyperlinkInfo
{
    private int id;
    private string name;
    private FloatArrayMap values;
    private FlagArray flags;

    /// <summary>
    /// One args object per event kind is reused and mutated on every raise, so a handler must copy
    /// what it needs before the next change overwrites it.
    /// </summary>
    private ValueChangedEventArgs valueArgs =
        new ValueChangedEventArgs(default(IndexKind), 0f, 0f);

    private FlagChangedEventArgs flagArgs =
        new FlagChangedEventArgs(default(SlotIndex), false);

    public System.EventHandler
        <ValueChangedEventArgs> ValueChanged;

    public System.EventHandler
        <FlagChangedEventArgs> FlagSet;

    public System.EventHandler
        <FlagChangedEventArgs> FlagCleared;

    /// <summary>
    /// Negative counts throw before any storage is made; a count of zero gives an empty store whose
    /// setters ignore every index.
    /// </summary>
    internal ObservableDocumentBase(int identifier, int valueCount, int flagCount)
    {
        if (valueCount < 0)
            throw new System.
                ArgumentOutOfRangeException("fillerStyleInfoCount");


        if (flagCount < 0)
            throw new System.
                ArgumentOutOfRangeException("fillerStyleSwitchCount");


        SetId(identifier);
        values = new FloatArrayMap(valueCount);
        flags = new FlagArray(flagCount);
    }


    public FloatArrayMap GetValues()
    {
        return values;
    }

    public FlagArray GetFlags()
    {
        return flags;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public string GetUrl()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public TargetKind GetTarget()
    {
        return TargetKind.StyleFiller;
    }

    internal int GetId()
    {
        return id;
    }

    internal void SetId(int value)
    {
        id = value;
    }

    /// <summary>
    /// An index at or beyond the value count is ignored without an event. A value equal to the
    /// stored one is still written and still raises ValueChanged.
    /// </summary>
    internal void SetValue(IndexKind index, float value)
    {
        if ((int)index < values.Length())
        {
            valueArgs.SetIndex(index);
            // The stored old value is the value that was in the slot before this call.
            valueArgs.SetOldValue(values.GetValue(index));
            FloatArrayMap map = values;
            IndexKind key = index;
            float newValue;
            valueArgs.SetNewValue(newValue = value);
            map[key] = newValue;
            if (ValueChanged != null)
                ValueChanged(this, valueArgs);
        }
    }

    /// <summary>
    /// Nothing happens for an out-of-range slot or an unchanged flag. A change to true raises
    /// FlagSet and a change to false raises FlagCleared, each after the flag is stored.
    /// </summary>
    internal void SetFlag(SlotIndex slot, bool value)
    {
        if ((int)slot < flags.GetCount() &&
            flags.Get(slot) !=
            value)
        {
            flagArgs.SetSlot(slot);
            FlagArray array = flags;
            SlotIndex key = slot;
            bool state;
            flagArgs.SetState(state = value);
            array[key] = state;
            if (value)
            {
                if (FlagSet != null)
                    FlagSet(this, flagArgs);
            }
            else if (FlagCleared != null)
            {
                FlagCleared(this, flagArgs);
            }
        }
    }
}

/// <summary>
/// Four contiguous byte ranges plus a version field, read from a header.
/// </summary>
internal sealed class SegmentTable
{
    private readonly int version;
    private readonly int[] starts;
    private readonly int[] ends;

    private SegmentTable(int version, int[] starts, int[] ends)
    {
        this.version = version;
        this.starts = starts;
        this.ends = ends;
    }

    /// <summary>
    /// Returns null for data shorter than 36 bytes or when any segment would end past offset +
    /// length. Example: offset 0, length 100, a start of 40 and lengths 10, 20, 0 and 5 give
    /// [40,50), [50,70), [70,70) and [70,75).
    /// </summary>
    internal static SegmentTable Parse(byte[] data, int offset, int length)
    {
        if (length < 36)
            return null;

        int index;
        long start, end;
        int[] segmentStarts = new int[4];
        int[] segmentEnds = new int[4];
        // The first segment starts at the value stored six bytes in, counted from offset.
        start = (long)offset + DocumentCompat.ReadUInt32At(data, offset + 6);

        for (index = 0; index < 4; index++)
        {
            // The four segment lengths sit at offsets 10, 14, 18 and 22, and each segment begins
            // where the previous one ends.
            end = start + DocumentCompat.ReadUInt32At(data, offset + 10 + index * 4);

            if (end > (long)offset + length)
                return null;

            segmentStarts[index] = (int)start;
            segmentEnds[index] = (int)end;
            start = end;
        }

        return new SegmentTable((int)DocumentCompat.ReadUInt32At(data, offset + 32), segmentStarts, segmentEnds);
    }

    
    /// <summary>
    /// Maps raw versions 196 to 204 onto 1 to 9 and everything else onto 0; for example, 200 gives
    /// 5 and 205 gives 0.
    /// </summary>
    internal int GetVersion()
    {
        int r = (int)version - 196 + 1;

        if (r < 1 || r > 9)
            return 0;

        return r;
    }

    
    internal int GetStart(int index)
    {
        return (int)starts[index];
    }

    
    internal int GetEnd(int index)
    {
        return (int)ends[index];
    }
}


internal class OwnerHolder : PixelsRect
{
    private SlotBank owner;

    #region Internal Members

    internal SlotBank GetOwner()
    {
        return owner;
    }

    internal void SetOwner(SlotBank value)
    {
        owner = value;
    }

    #endregion
}
