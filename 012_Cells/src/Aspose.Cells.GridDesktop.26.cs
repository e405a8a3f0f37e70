/// <summary>
/// Supplies several unrelated internal pieces: an abstract verifier for signed XML, a 30-byte
/// record body writer, a keyed byte-table generator, a dispatcher that turns font-table groups into
/// font descriptors on a stream, a rounded-rectangle path builder, an ASN.1-style tag-length
/// writer, a sorted sparse table of per-key sizes, and a text measurer. The verifier re-hashes each
/// object a reference points to and compares the result with the stored digest, then reads signer
/// and signing-time properties from it. TryUnwrapKey replaces the fallback digest that
/// GetHashAlgorithm later returns, so it must run before VerifyDocument for that fallback to apply;
/// otherwise SHA1 is used. The other classes share no state with each other.
/// </summary>
internal abstract class SignedDocumentVerifier
{
    [ToggleAttribute(true)]
    protected abstract bool ValidateEntry(Node2 entry);
    
    [ToggleAttribute(true)]
    protected abstract bool HasRequiredAttributes();
    
    /// <summary>
    /// Fallback digest for references whose algorithm attribute has no recognized suffix; it starts
    /// as SHA1 and is overwritten by the out argument of BuildSignatureHeader during TryUnwrapKey.
    /// </summary>
    private Digest hashAlgorithm = Digest.SHA1;
    
    /// <summary>
    /// Entries checked by HasValidSignatures; GetEntries returns this field, so that list is what
    /// callers work with.
    /// </summary>
    private EntryList7 entries = new EntryList7();
    
    protected SignedDocumentVerifier()
    {
        
    }
    
    /// <summary>
    /// Returns false at the first entry that reports not enabled; an empty list yields true.
    /// </summary>
    public bool HasValidSignatures()
    {
        foreach (CertificateEntry entry in this.entries)
        {
            if (!entry.IsEnabled())
            {
                return false;
            }
        }
        return true;
    }
    
    public EntryList7 GetEntries()
    {
        return this.entries;
    }
    
    /// <summary>
    /// Searches each child's first child for an item with the looked-up name and takes its text;
    /// when a later child also matches, its text replaces the earlier one, and the empty string
    /// comes back when nothing matches.
    /// </summary>
    private string ReadPropertyValue(Node2 property)
    {
        string text = string.Empty;
        foreach (Node2 child in property.GetChildren())
        {
            property.GetFirstChild();
            foreach (Node2 item in child.GetFirstChild().GetChildren())
            {
                if (item.GetName() == StringPool.Lookup(-187697231))
                {
                    text = item.GetText();
                    break;
                }
            }
        }
        return text;
    }
    
    /// <summary>
    /// Examines only children whose attribute (the one VerifyDocument also matches object ids
    /// against) equals the signing-time key, and parses the named item's text as a timestamp. A
    /// parse failure is swallowed, so result keeps its earlier value (MinValue if nothing has
    /// parsed yet); when several children match, the last successful parse wins.
    /// </summary>
    private System.DateTime ReadSigningTime(Node2 property)
    {
        System.DateTime result = System.DateTime.MinValue;
        string text = string.Empty;
        foreach (Node2 item in property.GetChildren())
        {
            if (XmlSignatureWriter2.GetAttributeValue(item, StringPool.Lookup(-187696273)) == StringPool.Lookup(-187697271))
            {
                foreach (Node2 item2 in item.GetFirstChild().GetChildren())
                {
                    if (item2.GetName() == StringPool.Lookup(-187697561))
                    {
                        item2.GetText();
                    }
                    if (item2.GetName() == StringPool.Lookup(-187697552))
                    {
                        text = item2.GetText();
                    }
                }
                try
                {
                    result = TextHelper.ParseTimestamp(text);
                }
                catch (System.Exception)
                {

                }
            }
        }

        return result;
    }
    
    /// <summary>
    /// Parses xml and, for each reference in the signed-info element, finds the objects whose id
    /// equals the reference URI without its first character. Each match is serialized, hashed with
    /// that reference's digest and compared with the stored base64 digest value. Returns false on
    /// an empty URI, a digest mismatch, or a non-property child that ValidateEntry rejects;
    /// otherwise true, even when a reference matches no object.
    /// </summary>
    protected bool VerifyDocument(string xml, out string signer, out System.DateTime signingTime, out Metadata metadata)
    {
        ArchiveBuilder builder = new ArchiveBuilder();
        builder.AddFileWithFlags(xml, false, false);
        ElementNode5 root = builder.GetSource();
        ElementNode5 signedInfo = (ElementNode5)root[StringPool.Lookup(-187697598)];
        // A missing signed-info element throws rather than returning false, and the throw happens
        // before the out values are assigned.
        if (signedInfo == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187697571));
        }
        signer = null;
        signingTime = System.DateTime.MinValue;
        metadata = Metadata.None;

        // Candidate objects are collected once and searched again for every reference.
        AttributeValue objects = root.SelectNodes(StringPool.Lookup(-187697000));
        foreach (ElementNode5 reference in signedInfo.SelectNodes(StringPool.Lookup(-187696061)))
        {
            string uri = reference.GetAttribute(StringPool.Lookup(-187696759));
            if (string.IsNullOrEmpty(uri))
            {
                return false;
            }
            // Drops the first character, so a URI such as "#obj1" becomes "obj1".
            string id = uri.Substring(1);
            if (id.Equals(StringPool.Lookup(-187697607)))
            {
                metadata = Metadata.Found;
            }
            foreach (ElementNode5 signedObject in objects)
            {
                if (id.Equals(signedObject.GetAttribute(StringPool.Lookup(-187696273))))
                {
                    string text = string.Empty;
                    // The serializer keeps static seen-key state. Clearing it and then appending
                    // under its shared lock stops concurrent verifications from mixing that state,
                    // and stops keys left from an earlier call from changing this output.
                    lock (XmlSignatureWriter2.SyncRoot)
                    {
                        XmlSignatureWriter2.ClearSeenKeys();
                        XmlSignatureWriter2.AppendResource(signedObject.GetOuterXml(), ref text);
                    }
                    // Chosen per reference; falls back to the field that TryUnwrapKey sets.
                    Digest digest = this.GetHashAlgorithm(reference);
                    byte[] array = CertificateSigner.HashAndSign(Encoding2.GetDefault().GetBytes(text), digest);
                    byte[] array2 = System.Convert.FromBase64String(reference[StringPool.Lookup(-187696749)].GetText());
                    // Any difference fails the whole document at once, and later references are
                    // not checked.
                    if (!this.BytesEqual(array, array2))
                    {
                        return false;
                    }
                    foreach (Node2 node in signedObject.GetChildren())
                    {
                        if (node.GetName() == StringPool.Lookup(-187697648))
                        {
                            // Both tests read the same attribute, so a property whose value starts
                            // with both prefixes sets both signer and signingTime.
                            if (XmlSignatureWriter2.GetAttributeValue(node[StringPool.Lookup(-187697430)], StringPool.Lookup(-187696273)).StartsWith(StringPool.Lookup(-187697470)))
                            {
                                signer = this.ReadPropertyValue(node);
                            }
                            if (XmlSignatureWriter2.GetAttributeValue(node[StringPool.Lookup(-187697430)], StringPool.Lookup(-187696273)).StartsWith(StringPool.Lookup(-187697271)))
                            {
                                signingTime = this.ReadSigningTime(node);
                            }
                        }
                        else if (node.GetName() == StringPool.Lookup(-187696153) && node.HasChildren() && !this.ValidateEntry(node))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
    
    /// <summary>
    /// A null array throws NullReferenceException at the Length read. The method returns at the
    /// first differing byte, so its running time depends on where the arrays differ.
    /// </summary>
    protected bool BytesEqual(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
            continue;
        }
        return true;
    }
    
    /// <summary>
    /// Reads a base64 certificate from a three-level nested element path and wraps it in a
    /// CipherTransform. It then rebuilds the signed-info header text and verifies the base64
    /// signature value over that text's bytes. BuildSignatureHeader also overwrites hashAlgorithm,
    /// which becomes the fallback in GetHashAlgorithm.
    /// </summary>
    protected bool TryUnwrapKey(string xml, out CertificateSigner signer)
    {
        signer = null;
        bool result;
        try
        {
            ArchiveBuilder builder = new ArchiveBuilder();
            builder.AddFileWithFlags(xml, false, false);
            ElementNode5 root = builder.GetSource();
            byte[] certificate = System.Convert.FromBase64String(((ElementNode5)((ElementNode5)((ElementNode5)root[StringPool.Lookup(-187697446)])[StringPool.Lookup(-187697496)])[StringPool.Lookup(-187697479)]).GetText());
            signer = new CipherTransform(certificate);
            string header = XmlSignatureWriter2.BuildSignatureHeader((ElementNode5)root[StringPool.Lookup(-187697598)], out this.hashAlgorithm);
            byte[] bytes = Encoding2.GetDefault().GetBytes(header);
            result = signer.Verify(bytes, System.Convert.FromBase64String(root[StringPool.Lookup(-187697513)].GetText()), this.hashAlgorithm);
        }
        catch (System.Exception)
        {
            // Any exception, such as a missing element, bad base64 or a failed cast, gives false;
            // signer may still hold the transform when the failure comes after it was created.
            result = false;
        }
        return result;
    }
    
    /// <summary>
    /// Any exception while reading the child or its attribute yields the current hashAlgorithm
    /// instead of failing the verification.
    /// </summary>
    protected Digest GetHashAlgorithm(Node2 reference)
    {
        Digest digest;
        try
        {
            string text = XmlSignatureWriter2.GetAttributeValue(reference[StringPool.Lookup(-187698120)], StringPool.Lookup(-187695238)).ToLower();
            // Lower-casing first makes the suffix test ignore case; the first suffix selects
            // SHA256, the second SHA512, and any other value the fallback.
            if (text.EndsWith(StringPool.Lookup(-187697862)))
            {
                digest = Digest.SHA256;
            }
            else if (text.EndsWith(StringPool.Lookup(-187697905)))
            {
                digest = Digest.SHA512;
            }
            else
            {
                digest = this.hashAlgorithm;
            }
        }
        catch
        {
            digest = this.hashAlgorithm;
        }
        return digest;
    }
}
/// <summary>
/// Fills the body of a record whose type is 137 with a fixed 30-byte layout taken from a
/// HeaderInfo.
/// </summary>
internal sealed class FileHeaderWriter : RecordBase3
{
    internal FileHeaderWriter()
    {
        this.RecordType = 137;
    }
    
    internal void WriteHeader(HeaderInfo header)
    {
        // A new zeroed array on every call, so bytes 3–5, 21, 23 and 25 always stay zero, and byte
        // 2 stays zero unless a print mode sets it.
        this.Data = new byte[30];
        byte b = 0;
        // Flags one to six map to bits 1–6 (values 2 to 64), and bit 0 of byte 0 is never set.
        // Example: only HasFlag1 and HasFlag3 true gives 2 | 8 = 10.
        if (header.HasFlag1())
        {
            b |= 2;
        }
        if (header.HasFlag2())
        {
            b |= 4;
        }
        if (header.HasFlag3())
        {
            b |= 8;
        }
        if (header.HasFlag4())
        {
            b |= 16;
        }
        if (header.HasFlag5())
        {
            b |= 32;
        }
        if (header.HasFlag6())
        {
            b |= 64;
        }
        // Bit 7 is set when the header is forced, or when the sheet is read-only or protected.
        if (header.IsForced || header.Sheet.GetState() == SheetState.ReadOnly || header.Sheet.GetState() == SheetState.Protected)
        {
            b |= 128;
        }
        this.Data[0] = b;
        b = 0;
        if (header.HasExtraFlag())
        {
            b |= 1;
        }
        this.Data[1] = b;
        // Full writes 2 and Draft writes 1; None, and any value not listed, leaves 0.
        switch (header.GetPrintMode())
        {
        case PrintMode.Full:
            this.Data[2] = 2;
            break;
        case PrintMode.Draft:
            this.Data[2] = 1;
            break;
        case PrintMode.None:
            break;
        }
        // BitConverter uses the machine's byte order, little-endian on common platforms; the three
        // four-byte values fill bytes 6–9, 10–13 and 14–17.
        System.Array.Copy(System.BitConverter.GetBytes(header.FirstValue), 0, this.Data, 6, 4);
        System.Array.Copy(System.BitConverter.GetBytes(header.SecondValue), 0, this.Data, 10, 4);
        System.Array.Copy(System.BitConverter.GetBytes(header.ThirdValue), 0, this.Data, 14, 4);
        // The ushort cast keeps only the low 16 bits, which go to bytes 18–19.
        System.Array.Copy(System.BitConverter.GetBytes((ushort)header.GetShortValue()), 0, this.Data, 18, 2);
        this.Data[20] = 100;
        this.Data[22] = 60;
        this.Data[24] = 100;
        // The last four-byte value goes to bytes 26–29, the end of the array.
        System.Array.Copy(System.BitConverter.GetBytes(header.LastValue), 0, this.Data, 26, 4);
    }
}
/// <summary>
/// Keeps a byte table and two byte indices. Transform mixes key bytes into the table, and
/// TransformRange produces output bytes from it; every step of either swaps two entries.
/// </summary>
internal sealed class Rc4Cipher : HeaderBlock4
{
    /// <summary>
    /// Advances by one per byte processed and wraps from 255 to 0 because it is a byte.
    /// </summary>
    private byte counter;
    
    private byte[] state;
    
    /// <summary>
    /// Second index, recomputed from the table on every step and carried over between calls.
    /// </summary>
    private byte pointer;
    
    /// <summary>
    /// Absorbs each key byte: pointer becomes state[(pointer + state[counter] + key byte) mod 256],
    /// and then the entries at counter and pointer are swapped. Nothing is output, and the effect
    /// builds up across calls, so the same keys fed in a different order give a different table.
    /// This method takes no lock.
    /// </summary>
    public void Transform(byte[] key)
    {
        {
            int i = 0;
            while (i < key.Length)
            {
                this.pointer = this.state[(int)this.pointer + (int)this.state[(int)this.counter & 255] + (int)key[i] & 255];
                byte b = this.state[(int)this.counter & 255];
                this.state[(int)this.counter & 255] = this.state[(int)this.pointer & 255];
                this.state[(int)this.pointer & 255] = b;
                this.counter += 1;
                i++;
            }
        }
    }
    
    /// <summary>
    /// Sends the eight bytes of value, in the order ArrayUtil.ToBytes returns them, through
    /// Transform.
    /// </summary>
    public void ProcessLong(long value)
    {
        this.Transform(ArrayUtil.ToBytes((ulong)value));
    }
    
    public void ProcessAll(byte[] data)
    {
        this.TransformRange(data, 0, data.Length);
    }
    
    /// <summary>
    /// Each byte in the range is replaced by a generated byte rather than combined with its old
    /// value. pointer moves to state[pointer + state[counter]], the output is
    /// state[state[state[pointer]] + 1], and then the two entries are swapped. Every index is
    /// masked to 0–255, so the table needs at least 256 entries; a count of zero leaves the buffer
    /// untouched.
    /// </summary>
    public void TransformRange(byte[] buffer, int offset, int count)
    {
        // Locking the table serializes concurrent TransformRange calls on one instance.
        lock (this.state)
        {
            int end = offset + count;
            for (int i = offset; i != end; i++)
            {
                this.pointer = this.state[(int)this.pointer + (int)this.state[(int)this.counter & 255] & 255];
                buffer[i] = this.state[(int)this.state[(int)this.state[(int)this.pointer & 255] & 255] + 1 & 255];
                byte b = this.state[(int)this.counter & 255];
                this.state[(int)this.counter & 255] = this.state[(int)this.pointer & 255];
                this.state[(int)this.pointer & 255] = b;
                this.counter += 1;
            }
        }
    }
}
/// <summary>
/// Reads font-table command groups and adds one font descriptor to the stream for each parsed font;
/// a repeated font name is either rejected or skipped depending on strict.
/// </summary>
internal sealed class CommandDispatcher : BaseCommandHandler
{
    private readonly DataStream stream;
    
    private readonly bool strict;
    
    private readonly RtfFontParser parser = new RtfFontParser();
    
    /// <summary>
    /// A null stream throws ArgumentNullException; strict defaults to false.
    /// </summary>
    internal CommandDispatcher(DataStream stream, bool strict = false) : base(ReaderMode.Default)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187774096));
        }
        this.stream = stream;
        this.strict = strict;
    }
    
    internal bool IsStrict()
    {
        return this.strict;
    }
    
    internal void Finish()
    {
        this.stream.Flush();
    }
    
    protected override void ProcessCommand(ElementGroup group)
    {
        // Groups with no leading text are ignored.
        string text = group.ReadLeadingText();
        if (text == null)
        {
            return;
        }
        // Any of these leading words means the whole group describes a single font.
        if (text == StringPool.Lookup(-187774875)
            || text == StringPool.Lookup(-187774969) || text == StringPool.Lookup(-187774956)
            || text == StringPool.Lookup(-187774943) || text == StringPool.Lookup(-187774922)
            || text == StringPool.Lookup(-187774909) || text == StringPool.Lookup(-187774896)
            || text == StringPool.Lookup(-187774867) || text == StringPool.Lookup(-187774862))
        {
            this.ProcessFontGroup(group);
        }
        else if (text == StringPool.Lookup(-187774139))
        {
            // A group with one item or fewer does nothing. When the second item is itself a group,
            // the base handler takes over; otherwise items from index 1 on go to the parser one by
            // one. Each time the parser yields trailing text, the font gathered so far is written
            // and the parser reset, so one flat group can define several fonts.
            if (group.GetItems().Count > 1)
            {
                if (group.GetItems()[1].GetKind() == IdentityKind.Group)
                {
                    this.HandleGroup(group);
                    return;
                }
                int count = group.GetItems().Count;
                this.parser.Reset();
                for (int i = 1; i < count; i++)
                {
                    group.GetItems()[i].Accept(this.parser);
                    if (this.parser.TakeTrailingText() != null)
                    {
                        this.WriteFont();
                        this.parser.Reset();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Resetting first stops fields of a previous font from leaking into this one.
    /// </summary>
    private void ProcessFontGroup(ElementGroup group)
    {
        this.parser.Reset();
        this.parser.VisitGroup(group);
        this.WriteFont();
    }
    
    /// <summary>
    /// When the stream already has a font with the parsed name, a non-strict dispatcher throws
    /// ParseException and a strict one returns without adding, so the first definition stays.
    /// </summary>
    private void WriteFont()
    {
        if (this.stream.HasFont(this.parser.GetFontName()))
        {
            if (!this.IsStrict())
            {
                throw new ParseException(StringFormatter.AppendFooterText(this.parser.GetFontName()));
            }
            return;
        }
        this.stream.AddFont(this.parser.BuildDescriptor());
    }
}
/// <summary>
/// Builds rounded-corner paths whose corner radius is 20% of the shorter side, and shrinks the
/// frame bounds so the frame sits inside the curves.
/// </summary>
internal sealed class RoundedRectangleRenderer : ShapeBase2
{
    /// <summary>
    /// Example: 100 by 50 bounds give radius 10 and diameter 20. Quarter arcs go at the top-left
    /// (starting at 180°), top-right (270°), bottom-right (0°) and bottom-left (90°) corners in
    /// turn, and the path joins them with straight edges.
    /// </summary>
    internal override System.Drawing.Drawing2D.GraphicsPath CreateRoundedPath(System.Drawing.RectangleF bounds)
    {
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        float radius = System.Math.Min(bounds.Width, bounds.Height) * 0.2f;
        float diameter;
        System.Drawing.RectangleF rectangle;
        // A zero or negative width or height gives a plain rectangle instead of arcs.
        if (radius <= 0f)
        {
            graphicsPath.AddRectangle(bounds);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
        diameter = radius * 2f;
        System.Drawing.SizeF size = new System.Drawing.SizeF(diameter, diameter);
        rectangle = new System.Drawing.RectangleF(bounds.Location, size);

        graphicsPath.AddArc(rectangle, 180f, 90f);
        // One corner square is moved by editing its X and Y in place, so the order of these steps
        // decides which corner each arc lands on.
        rectangle.X = bounds.Right - diameter;
        graphicsPath.AddArc(rectangle, 270f, 90f);
        rectangle.Y = bounds.Bottom - diameter;
        graphicsPath.AddArc(rectangle, 0f, 90f);
        rectangle.X = bounds.Left;
        graphicsPath.AddArc(rectangle, 90f, 90f);
        graphicsPath.CloseFigure();
        return graphicsPath;
    }
    
    internal override void DrawFrame(System.Drawing.RectangleF bounds)
    {
        // The frame is drawn inside the inset bounds rather than the full path bounds.
        bounds = this.InsetRectangle(bounds);
        base.DrawFrame(bounds);
    }
    
    /// <summary>
    /// Applies ItemPainter.InsetForEllipse to the top-left corner square and takes its offsets from
    /// the bounds' origin. The same offsets are removed from both sides, so the rectangle shrinks
    /// symmetrically; with a radius of 0 or less the bounds come back unchanged.
    /// </summary>
    private System.Drawing.RectangleF InsetRectangle(System.Drawing.RectangleF bounds)
    {
        float radius = System.Math.Min(bounds.Width, bounds.Height) * 0.2f;
        if (radius <= 0f)
        {
            return bounds;
        }
        float diameter = radius * 2f;

        float insetX;
        float insetY;
        float left;
        float top;
        System.Drawing.RectangleF rect = ItemPainter.InsetForEllipse(new System.Drawing.RectangleF(bounds.X, bounds.Y, diameter, diameter));
        insetX = rect.X - bounds.X;
        insetY = rect.Y - bounds.Y;
        left = rect.X;
        top = rect.Y;
        // Example: if the inset square starts 3 right and 2 down from the bounds' origin, 100 by
        // 50 bounds become 94 by 46 at the shifted origin.
        return new System.Drawing.RectangleF(left, top, bounds.Width - 2f * insetX, bounds.Height - 2f * insetY);
    }
}
/// <summary>
/// Writes ASN.1-style tag-length-value items to the stream it forwards to.
/// </summary>
internal class TaggedWriter : ForwardingStream
{
    /// <summary>
    /// Lengths up to 127 take one byte. Larger ones write 128 plus the number of length bytes, then
    /// those bytes high byte first. Example: 300 needs two bytes, so the output is 130, 1, 44.
    /// </summary>
    private void WriteLength(int length)
    {
        if (length > 127)
        {
            int size = 1;
            uint remaining = (uint)length;
            while ((remaining >>= 8) != 0u)
            {
                size++;
            }
            this.WriteByte((byte)(size | 128));
            for (int shift = (size - 1) * 8; shift >= 0; shift -= 8)
            {
                this.WriteByte((byte)(length >> shift));
            }
        }
        else
        {
            this.WriteByte((byte)length);
        }
    }
    
    internal void WriteTaggedBytes(int tag, byte[] bytes)
    {
        this.WriteByte((byte)tag);
        this.WriteLength(bytes.Length);
        this.Write(bytes, 0, bytes.Length);
    }
    
    /// <summary>
    /// The length counts the extra leading byte as well as the array.
    /// </summary>
    internal void WriteTaggedByteAndBytes(int tag, byte first, byte[] bytes)
    {
        this.WriteByte((byte)tag);
        this.WriteLength(bytes.Length + 1);
        this.WriteByte(first);
        this.Write(bytes, 0, bytes.Length);
    }
    
    /// <summary>
    /// Only count bytes from offset are written, and the length encodes count rather than the array
    /// size.
    /// </summary>
    internal void WriteTaggedSegment(int tag, byte[] bytes, int offset, int count)
    {
        this.WriteByte((byte)tag);
        this.WriteLength(count);
        this.Write(bytes, offset, count);
    }
    
    /// <summary>
    /// Tag numbers below 31 are ORed into one byte with flags. Larger numbers write flags | 31,
    /// then the number in 7-bit groups, high group first, with bit 7 set on every group except the
    /// last. Example: 200 becomes 129, 72 after the first byte.
    /// </summary>
    internal void WriteTaggedInt(int flags, int tagNumber)
    {
        if (tagNumber < 31)
        {
            this.WriteByte((byte)(flags | tagNumber));
        }
        else
        {
            this.WriteByte((byte)(flags | 31));
            if (tagNumber < 128)
            {
                this.WriteByte((byte)tagNumber);
            }
            else
            {
                // Five bytes hold any non-negative int at 7 bits each; filling starts at the end,
                // so the written slice begins at position.
                byte[] buffer = new byte[5];
                int position = buffer.Length - 1;
                buffer[position] = (byte)(tagNumber & 127);
                do
                {
                    tagNumber >>= 7;
                    buffer[position = position - 1] = (byte)(tagNumber & 127 | 128);
                }
                while (tagNumber > 127);
                this.Write(buffer, position, buffer.Length - position);
            }
        }
    }
    
    internal void WriteTaggedIntAndBytes(int flags, int tagNumber, byte[] bytes)
    {
        this.WriteTaggedInt(flags, tagNumber);
        this.WriteLength(bytes.Length);
        this.Write(bytes, 0, bytes.Length);
    }
    
    /// <summary>
    /// Tag 5 with zero length is the ASN.1 NULL encoding.
    /// </summary>
    protected void WriteNull()
    {
        this.WriteByte(5);
        this.WriteByte(0);
    }
    
    /// <summary>
    /// Null writes NULL, an Asn1Object encodes itself, and a SerializableBase encodes its identity;
    /// any other type throws IOException.
    /// </summary>
    public virtual void WriteObject(object value)
    {
        if (value == null)
        {
            this.WriteNull();
            return;
        }
        if (value is Asn1Object)
        {
            ((Asn1Object)value).Encode(this);
            return;
        }
        if (value is SerializableBase)
        {
            ((SerializableBase)value).GetIdentity().Encode(this);
            return;
        }
        throw new System.IO.IOException(StringPool.Lookup(-188341300));
    }
    
    public virtual void WriteEntity(SerializableBase entity)
    {
        if (entity == null)
        {
            this.WriteNull();
            return;
        }
        entity.GetIdentity().Encode(this);
    }
    
    public virtual void WriteElement(Asn1Object element)
    {
        if (element == null)
        {
            this.WriteNull();
            return;
        }
        element.Encode(this);
    }
}
/// <summary>
/// Maps ascending integer keys to sizes; every key that is not stored takes defaultValue. It
/// answers single lookups, range sums and offset walks by binary search over keys.
/// </summary>
internal sealed class SparseRangeTable : IndexMapping, IKeyedSource
{
    /// <summary>
    /// Size of any key that is not stored; zero when the sheet's default is hidden.
    /// </summary>
    private readonly int defaultValue;
    
    /// <summary>
    /// Must be ascending for the binary searches, and parallel to values.
    /// </summary>
    private readonly int[] keys;
    
    private readonly int[] values;
    
    /// <summary>
    /// Result of the previous GetValue search, passed back in as the starting hint; it is state
    /// that changes on every lookup.
    /// </summary>
    private int lastIndex;
    
    /// <summary>
    /// Stores one entry for each item of the rows' source, in cursor order: the source key and the
    /// count for that row's span.
    /// </summary>
    internal SparseRangeTable(Worksheet2 sheet, RowCollection2 rows, ICounterSource counter)
    {
        this.defaultValue = (sheet.IsDefaultHidden() ? 0 : counter.GetCountAt(sheet.GetDefaultHeight()));
        IMatrixSource source = rows.Source;
        this.keys = new int[source.GetCount()];
        this.values = new int[this.keys.Length];
        Cursor cursor = source.CreateCursor(-1, -1, false);
        for (int i = 0; i < this.keys.Length; i++)
        {
            int index = cursor.Next();
            this.keys[i] = source.GetKey(index);
            this.values[i] = counter.GetCountAt(Row.GetSpanIntAt(source, index));
        }
    }
    
    /// <summary>
    /// The arrays are kept as given, not copied, so the caller must supply ascending keys and equal
    /// lengths.
    /// </summary>
    internal SparseRangeTable(int defaultValue, int[] keys, int[] values)
    {
        this.defaultValue = defaultValue;
        this.keys = keys;
        this.values = values;
    }
    
    public int Count
    {
        get
        {
            return this.values.Length;
        }
    }
    
    public int KeyAt(int index)
    {
        return this.keys[index];
    }
    
    public IProgressTracker GetEnumerator()
    {
        return new IndexEnumerator(this);
    }
    
    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }
    
    /// <summary>
    /// Returns the internal keys array itself, so writes to it change the table.
    /// </summary>
    public int[] ToArray()
    {
        return this.keys;
    }
    
    /// <summary>
    /// A negative search result encodes the insertion point as -(point) - 1; that point becomes the
    /// next hint, and the default is returned.
    /// </summary>
    public int GetValue(int key)
    {
        lastIndex = BinarySearchHelper.BinarySearchIndexedRange(this, key, lastIndex);
        if (lastIndex < 0)
        {
            lastIndex = -lastIndex - 1;
            return defaultValue;
        }
        return values[lastIndex];
    }
    
    /// <summary>
    /// Sums the sizes of every key from first to last inclusive. Example: keys {2, 5}, values {10,
    /// 20}, default 3, range 1 to 4. Key 1 is missing, so the insertion point is 0; the search for
    /// 4 gives end 1, and the sum is (4 - 1 + 1 - 1) * 3 + 10 = 19, the gaps 1, 3 and 4 plus key 2.
    /// </summary>
    public int GetRangeSum(int first, int last)
    {
        int index = BinarySearchHelper.BinarySearchIndexedRange(this, first, -1);
        if (index < 0)
        {
            if (first == last)
            {
                return defaultValue;
            }
            index = -index - 1;
            if (index >= keys.Length || keys[index] > last)
            {
                return (last - first + 1) * defaultValue;
            }
            // Here at most one stored key falls in the range, and it takes the place of one
            // default.
            if (keys[index] == last || index == keys.Length - 1)
            {
                return (last - first) * defaultValue + values[index];
            }
        }
        else
        {
            if (first == last)
            {
                return values[index];
            }
            if (index == keys.Length - 1)
            {
                return (last - first) * defaultValue + values[index];
            }
        }
        // The search for last starts after index; a hit is moved one past it, so end is exclusive
        // either way.
        int end = BinarySearchHelper.BinarySearchIndexedBounded(this, last, index + 1, values.Length - 1);
        if (end < 0)
        {
            end = -end - 1;
        }
        else
        {
            end++;
        }
        // Keys in the range minus the stored ones, times the default.
        int sum = (last - first + 1 - (end - index)) * defaultValue;
        while (index < end)
        {
            sum += values[index];
            index++;
        }
        return sum;
    }
    
    /// <summary>
    /// run holds a key, an offset into that key's size and the size left in it. Going forward, the
    /// distance run[1] + run[2] is measured from the start of key run[0], charging the default for
    /// gaps and stored values for stored keys. The landing key, the offset into it and the rest are
    /// written back. Example: keys {2}, values {10}, default 3, run {0, 1, 4}: distance 5 passes
    /// key 0 (3) and lands 2 into key 1, giving {1, 2, 1}.
    /// </summary>
    public void FindRun(int[] run)
    {
        int index;
        int key = run[0];
        index = BinarySearchHelper.BinarySearchIndexedRange(this, key, -1);
        if (index < 0)
        {
            index = -index - 1;
        }
        // A negative run[2] means moving back by -run[2] - run[1]. When that is zero or less, the
        // move actually goes forward, so it becomes a forward call starting at offset 0.
        if (run[2] < 0)
        {
            int remaining = -run[2] - run[1];
            if (remaining <= 0)
            {
                run[2] = -remaining;
                run[1] = 0;
                this.FindRun(run);
                return;
            }
            key--;
            index--;
            // A walk that goes before key 0 is clamped to key 0 and its size.
            if (key < 0)
            {
                run[1] = 0;
                run[2] = ((keys[0] == 0) ? values[0] : defaultValue);
                return;
            }
            while (index >= 0)
            {
                // Keys between the stored key and the current one are default-sized; when the
                // distance fits in that gap, the walk lands inside it.
                if (keys[index] < key && defaultValue > 0)
                {
                    int steps = (remaining - 1) / defaultValue;
                    if (key - steps > keys[index])
                    {
                        remaining -= steps * defaultValue;
                        run[0] = key - steps;
                        run[1] = defaultValue - remaining;
                        run[2] = remaining;
                        return;
                    }
                    remaining -= (key - keys[index]) * defaultValue;
                }
                if (remaining <= values[index])
                {
                    run[0] = keys[index];
                    run[1] = values[index] - remaining;
                    run[2] = remaining;
                    return;
                }
                remaining -= values[index];
                key = keys[index] - 1;
                index--;
            }
            // With a zero default, gaps take no space, so the walk stops just after the last key
            // examined.
            if (defaultValue == 0)
            {
                run[0] = key + 1;
                run[1] = 0;
                run[2] = defaultValue;
                return;
            }
            int count = (remaining - 1) / defaultValue;
            if (key < count)
            {
                run[0] = 0;
                run[1] = 0;
                run[2] = defaultValue;
                return;
            }
            remaining -= count * defaultValue;
            run[0] = key - count;
            run[1] = defaultValue - remaining;
            run[2] = remaining;
            return;
        }

        int offset = run[1] + run[2];
        while (index < keys.Length)
        {
            if (keys[index] > key && defaultValue > 0)
            {
                int steps = (offset - 1) / defaultValue;
                if (key + steps < keys[index])
                {
                    offset -= steps * defaultValue;
                    run[0] = key + steps;
                    run[1] = offset;
                    run[2] = defaultValue - offset;
                    return;
                }
                offset -= (keys[index] - key) * defaultValue;
            }
            if (offset <= values[index])
            {
                run[0] = keys[index];
                run[1] = offset;
                run[2] = values[index] - offset;
                return;
            }
            offset -= values[index];
            key = keys[index] + 1;
            index++;
        }
        // Past the last stored key with a zero default, run[2] becomes -offset, carrying the
        // unspent distance as a negative value.
        if (defaultValue == 0)
        {
            run[0] = key - 1;
            run[1] = offset;
            run[2] = -offset;
            return;
        }
        // The remaining distance falls among default-sized keys beyond the last stored one.
        int span = (offset - 1) / defaultValue;
        offset -= span * defaultValue;
        run[0] = key + span;
        run[1] = offset;
        run[2] = defaultValue - offset;
    }
}
/// <summary>
/// Reports as its scale the width the descriptor measures for the stored text.
/// </summary>
internal sealed class TextSizer : ShapeBase4
{
    private string text;
    
    internal TextSizer(Descriptor descriptor, string text) : base(descriptor)
    {
        this.text = text;
    }
    
    internal override float ComputeScale()
    {
        return this.GetDescriptor().MeasureText(this.text);
    }
}
