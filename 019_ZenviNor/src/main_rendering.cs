/// <summary>
/// Parses a content style value and serialises a set of binary records. ContentValueParser turns a
/// chain of value tokens into a NodeList of literals, registered keywords, identifiers, and pair or
/// triple function entries. ResolveExpression later swaps the lookup and counter entries for text
/// taken from the store and its ancestor scopes. Several ShapeStyleLoader subclasses read a
/// record's fields in a fixed order and write them back in the same order, and
/// TableRecordSerializer patches its size field after writing. The other classes probe an
/// eight-byte header, dispatch records by opcode, register bitmap bytes in a render state, hold
/// small values and create new IFC entity instances.
/// </summary>
internal sealed class ContentValueParser : NamedValueReader2
{
    /// <summary>
    /// Static registry that maps lower-cased keyword text to shared CodedValue instances. The
    /// static constructor fills it once, and GetLookupTable hands it to every caller.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static ContentValueParser()
    {
        // The six registrations run before any instance is created, so every Find in
        // CreateExpression sees all of them.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Register(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.PrimaryContent);
        lookupTable.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.SecondaryContent);
        lookupTable.Register(ResourceStrings2.GetString(-923516879), StyleCatalog.Primitives2.ContentKindA);
        lookupTable.Register(ResourceStrings2.GetString(-923516928), StyleCatalog.Primitives2.ContentKindB);
        lookupTable.Register(ResourceStrings2.GetString(-923516898), StyleCatalog.Primitives2.ContentKindC);
        lookupTable.Register(ResourceStrings2.GetString(-923516438), StyleCatalog.Primitives2.ContentKindD);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923351590);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Content;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.PrimaryContent;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    /// <summary>
    /// Walks the token chain through GetNext and adds one entry per token to a NodeList. Any token
    /// kind or function title it does not handle throws, so a value is either parsed completely or
    /// rejected.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor token, StyleResolver resolver)
    {
        IValueAccessor extNode;
        IValueAccessor basicNode;
        // The first token's kind is checked for two shortcuts before the general loop runs.
        short kind = token.GetShortValue();
        // Kind 12 yields EmptyContent at once, and any tokens after it are ignored.
        if (kind == 12)
        {
            return StyleCatalog.Primitives2.EmptyContent;
        }

        // A leading keyword that resolves to PrimaryContent or SecondaryContent is returned alone
        // and the rest of the chain is not read. Other registered keywords fall through to the
        // loop, which looks them up again.
        if (kind == 35)
        {
            CodedValue known = GetLookupTable().Find(token.GetDescription().ToLowerInvariant());
            if (known != null)
            {
                if (known == StyleCatalog.Primitives2.SecondaryContent || known == StyleCatalog.Primitives2.PrimaryContent)
                {
                    return known;
                }
            }
        }

        NodeList list = new NodeList();
        for (; token != null; token = token.GetNext())
        {
            kind = token.GetShortValue();
            string title;
            CodedValue registered;
            switch (kind)
            {
                case 24:
                    // Kind 24 tokens are kept as StringToken2 literals holding their description
                    // text.
                    list.Add(new StringToken2(token.GetDescription()));
                    continue;

                case 35:
                    // The lookup lower-cases the text, so keywords match in any case. An
                    // unregistered keyword throws with its original spelling.
                    registered = GetLookupTable().Find(token.GetDescription().ToLowerInvariant());
                    if (registered == null)
                    {
                        throw FromString(token.GetDescription());
                    }

                    list.Add(registered);
                    continue;

                case 36:
                    list.Add(new TextIdentifier(token.GetDescription()));
                    continue;

                // Kind 41 tokens carry a title that selects one of three forms. Their arguments
                // start at GetSibling and continue through GetNext.
                case 41:
                    title = token.GetTitle().ToLowerInvariant();
                    if (title == ResourceStrings2.GetString(-923512561))
                    {
                        // This form needs exactly one argument. Having none, or having a second
                        // one linked after it, throws.
                        if (token.GetSibling() == null || token.GetSibling().GetNext() != null)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        // Stored with code 24, which is the code ResolveExpression uses to fetch
                        // the value from the document.
                        list.Add(new TextIdentifier(token.GetSibling().GetDescription(), 24));
                        continue;
                    }

                    // This form takes a kind-35 name, optionally followed by a kind-0 token and a
                    // second kind-35 name. Arguments a, separator, b give PairExpression2(a, b),
                    // while a alone gives PairExpression2(a, null).
                    if (title == ResourceStrings2.GetString(-923512557))
                    {
                        basicNode = token.GetSibling();
                        if (basicNode == null)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        if (basicNode.GetShortValue() != 35)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        TextIdentifier second;
                        TextIdentifier first = TextIdentifier.FromTextWithCode(basicNode.GetDescription());
                        second = null;
                        basicNode = basicNode.GetNext();
                        if (basicNode != null)
                        {
                            if (basicNode.GetShortValue() != 0)
                            {
                                throw FromTypeName(token.GetTitle());
                            }

                            basicNode = basicNode.GetNext();
                            if (basicNode == null || basicNode.GetShortValue() != 35)
                            {
                                throw FromTypeName(token.GetTitle());
                            }

                            second = TextIdentifier.FromTextWithCode(basicNode.GetDescription());
                            basicNode = basicNode.GetNext();
                            // Anything after the last accepted argument is an error. Keyword and
                            // identifier tokens report their own text, and any other token reports
                            // the function token's kind.
                            if (basicNode != null)
                            {
                                if (basicNode.GetShortValue() == 35 || basicNode.GetShortValue() == 36)
                                {
                                    throw FromString(basicNode.GetDescription());
                                }

                                throw FromShort(token.GetShortValue());
                            }
                        }

                        list.Add(new PairExpression2(first, second));
                        continue;
                    }

                    // This form needs a kind-35 name, a kind-0 token and a kind-36 separator text,
                    // and may end with a kind-0 token plus a kind-35 tail name. Each missing or
                    // wrong-kind step throws with the function title.
                    if (title == ResourceStrings2.GetString(-923512092))
                    {
                        extNode = token.GetSibling();
                        if (extNode == null)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        if (extNode.GetShortValue() != 35)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        TextIdentifier head = TextIdentifier.FromTextWithCode(extNode.GetDescription());
                        extNode = extNode.GetNext();
                        if (extNode == null || extNode.GetShortValue() != 0)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        extNode = extNode.GetNext();
                        if (extNode == null || extNode.GetShortValue() != 36)
                        {
                            throw FromTypeName(token.GetTitle());
                        }

                        TextIdentifier separator = TextIdentifier.FromTextWithCode(extNode.GetDescription());
                        TextIdentifier tail = null;
                        extNode = extNode.GetNext();
                        if (extNode != null)
                        {
                            if (extNode.GetShortValue() != 0)
                            {
                                throw FromTypeName(token.GetTitle());
                            }

                            extNode = extNode.GetNext();
                            if (extNode == null || extNode.GetShortValue() != 35)
                            {
                                throw FromTypeName(token.GetTitle());
                            }

                            tail = TextIdentifier.FromTextWithCode(extNode.GetDescription());
                            extNode = extNode.GetNext();
                            if (extNode != null)
                            {
                                if (extNode.GetShortValue() == 35 || extNode.GetShortValue() == 36)
                                {
                                    throw FromString(extNode.GetDescription());
                                }

                                throw FromShort(token.GetShortValue());
                            }
                        }

                        // The constructor receives head, tail, separator in that order, which is
                        // not the order the arguments were parsed in.
                        list.Add(new TripleOperation(head, tail, separator));
                        continue;
                    }

                    // A function title that matches none of the three forms is rejected.
                    throw FromShort(token.GetShortValue());

                default:
                    throw CharTables.CreateShortError(token.GetShortValue());
            }
        }

        return list;
    }

    /// <summary>
    /// Values that are not a NodeList go to the base resolver. For a list, a new list is built in
    /// which code-24 entries become document values, code-25 entries become formatted counter text,
    /// empty code-21 entries are dropped and all other entries are copied as they are.
    /// </summary>
    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string scopeName, ObjectFlagTable flags, CodedValue value, int index)
    {
        NodeList items = value as NodeList;
        if (items == null)
        {
            return base.ResolveExpression(store, resolver, scopeName, flags, value, index);
        }

        ScopeNameTable scope;
        NodeList result = new NodeList();
        StringTriple triple;
        foreach (KeyedPropertyBase item in items)
        {
            // Code-24 lookups need the store to be an IDrawingDocument. If it is not, the whole
            // result collapses to one empty TextIdentifier and entries resolved so far are
            // discarded.
            if (item.GetCode2() == 24)
            {
                IDrawingDocument document = store as IDrawingDocument;
                if (document == null)
                {
                    return TextIdentifier.FromText(string.Empty);
                }

                string text = document.GetValue(item.GetStringValue());
                // A missing document value becomes empty text with code 24, never null.
                result.Add(new TextIdentifier(text ?? string.Empty, 24));
                continue;
            }

            System.Text.StringBuilder builder;
            StringTriple pairTriple;
            EscapedTextDecoder decoder;
            int count;
            IDocumentNode2 node;
            if (item.GetCode2() == 25)
            {
                // The pair form reads the count named by its first part in scopeName. It formats
                // that count with the layout entry named by its second part.
                if (item is PairExpression2)
                {
                    pairTriple = item.GetResource();
                    int pairCount = store.GetCatalog().GetCount(pairTriple.GetFirst(), scopeName);
                    EscapedTextDecoder pairDecoder = resolver.GetLayout()[pairTriple.GetSecond()];
                    result.Add(new TextIdentifier(pairDecoder.ToNodeRef().Format(pairCount), 25));
                }
                else
                {
                    // The triple form builds nested numbering. It starts with the count in the
                    // current catalog, then prepends count and separator for each ancestor scope
                    // that holds the same name. For example, outer count 2, current count 3 and
                    // separator "." give "2.3".
                    triple = item.GetResource();
                    decoder = resolver.GetLayout()[triple.GetSecond()];
                    builder = new System.Text.StringBuilder();
                    count = store.GetCatalog().GetCount(triple.GetFirst(), scopeName);
                    builder.Insert(0, decoder.ToNodeRef().Format(count));
                    // These casts require the catalog to be a ScopeNameTable and each parent node
                    // to be an IResourceStore.
                    scope = (ScopeNameTable)store.GetCatalog();
                    scope = scope.GetChildScope(triple.GetFirst());
                    do
                    {
                        // Each pass moves from the current scope's source to its parent. When that
                        // parent holds a count it narrows to the child scope for the name;
                        // otherwise the parent's own catalog becomes the starting point of the
                        // next pass.
                        node = scope.GetSource().GetParent();
                        scope = (ScopeNameTable)(node as IResourceStore).GetCatalog();
                        if (scope.TryGetCount(triple.GetFirst(), out count))
                        {
                            builder.Insert(0, triple.GetThird());
                            builder.Insert(0, decoder.ToNodeRef().Format(count));
                            scope = scope.GetChildScope(triple.GetFirst());
                        }
                    }
                    while (node.GetLocalName() != ResourceStrings2.GetString(-923512076));
                    result.Add(new TextIdentifier(builder.ToString(), 25));
                }
            }
            else if (item.GetCode2() == 21)
            {
                // Code-21 entries with null or empty text are left out of the result.
                if (!string.IsNullOrEmpty(item.GetStringValue()))
                {
                    result.Add(item);
                }
            }
            else
            {
                result.Add(item);
            }
        }

        return result;
    }
}

internal sealed class DfvWrapperSerializer : HeaderCodec
{
    /// <summary>
    /// Consumes no bytes from the reader. It replaces the caller's value through ref with a
    /// ByteCodec2 built from it and always reports success.
    /// </summary>
    public override bool Read(ref CadEntityFlags value, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        ByteCodec2 codec = new ByteCodec2(value);
        value = codec;
        return true;
    }

    /// <summary>
    /// Writes nothing, so nothing produced by this codec appears in the output.
    /// </summary>
    public override void Write(CadEntityFlags value, System.IO.BinaryWriter writer, ResourceHolder7 holder)
    {
    }
}

internal sealed class ChunkReader2
{
    /// <summary>
    /// Reads a 32-bit opcode and hands the same reader to one of four record readers along with the
    /// current image and container kind. A non-null result replaces the caller's image and receives
    /// the given depth.
    /// </summary>
    public static bool ReadRecord(ref ImageWrapper2 image, System.IO.BinaryReader reader, int depth, int containerKind)
    {
        DepthNode.ContainerKind kind = (DepthNode.ContainerKind)containerKind;
        // Casting through uint lets opcodes with the top bit set map onto the enum without an
        // overflow check.
        LoadOptions2 opcode = (LoadOptions2)(uint)reader.ReadInt32();
        BoundItem item = null;
        switch (opcode)
        {
            case LoadOptions2.Layer:
                item = LayerNameReader.Read(image, reader, kind, opcode);
                break;

            case LoadOptions2.Group:
                item = GroupRecordReader.BuildRecord(image, reader, kind, opcode);
                break;

            case LoadOptions2.ResourceTable:
                item = ResourceTableLoader.ReadResource(image, reader, kind, opcode);
                break;

            case LoadOptions2.Extended:
                item = ExtendedRecordReader.Read(image, reader, kind, opcode);
                break;

            // Class reference and class definition opcodes are rejected with an exception, the
            // same as any opcode not listed.
            case LoadOptions2.ClassReference:
            case LoadOptions2.ClassDefinition:
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691461));

            default:
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691060));
        }

        // When the reader returns null, the image is left unchanged and false is returned, but the
        // opcode bytes have already been consumed.
        if (item != null)
        {
            image = item;
            item.SetDepth(depth);
            return true;
        }

        return false;
    }
}

internal sealed class TextIndexEntry : ComponentBase2
{
    private string text;
    private System.Nullable<int> optionalIndex;
    private int count;
    /// <summary>
    /// Normalises the byte order mark on every read and stores the normalised text back. The stored
    /// text has therefore passed through NormalizeBom in both the setter and the getter.
    /// </summary>
    public string GetText()
    {
        text = ByteOrderMarks.NormalizeBom(text);
        return text;
    }

    public void SetText(string value)
    {
        text = ByteOrderMarks.NormalizeBom(value);
    }

    public System.Nullable<int> GetOptionalIndex()
    {
        return optionalIndex;
    }

    public void SetOptionalIndex(System.Nullable<int> value)
    {
        optionalIndex = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    /// <summary>
    /// The object-typed accessors wrap the typed ones, so the text rules apply to them as well.
    /// </summary>
    private object GetTextObject()
    {
        return GetText();
    }

    private void SetTextObject(object value)
    {
        SetText((string)value);
    }

    private object GetOptionalIndexObject()
    {
        return GetOptionalIndex();
    }

    private void SetOptionalIndexObject(object value)
    {
        // Unboxing null gives an index with no value. Any other type than a boxed int fails the
        // cast.
        SetOptionalIndex((System.Nullable<int>)value);
    }

    private object GetCountObject()
    {
        return GetCount();
    }

    private void SetCountObject(object value)
    {
        // A null or non-int argument fails the unboxing cast.
        SetCount((int)value);
    }
}

internal sealed class ItemListEntry : ComponentBase2
{
    private System.Collections.Generic.List<DimensionRecord> items;
    public System.Collections.Generic.List<DimensionRecord> GetItems()
    {
        return items;
    }

    /// <summary>
    /// Stores the caller's list reference, so changes made through either side are visible to the
    /// other.
    /// </summary>
    public void SetItems(System.Collections.Generic.List<DimensionRecord> value)
    {
        items = value;
    }

    private object GetItemsObject()
    {
        return GetItems();
    }

    private void SetItemsObject(object value)
    {
        SetItems((System.Collections.Generic.List<DimensionRecord>)value);
    }
}

[StringValue]
internal sealed class HeaderDetector : IStreamProbe
{
    /// <summary>
    /// Reads eight bytes and compares two big-endian 32-bit words with fixed values. A short read
    /// leaves the result false.
    /// </summary>
    public bool Probe(ZenviNor.StreamContainer stream, int options)
    {
        bool matches = false;
        byte[] header = new byte[8];
        // Reading moves the stream position. Open does not depend on that because it seeks to
        // offset 8 itself.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(header, 4);
            matches = signature == 943868237 && 1668641398 == key;
        }

        return matches;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options)
    {
        // After the eight-byte header comes a big-endian 32-bit length, then that many bytes,
        // which are wrapped in a SerialContainer.
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        return new SerialContainer(PsdStreamHelper.ReadExactBytes(stream, length));
    }
}

internal sealed class TableRecordSerializer : ShapeStyleLoader
{
    /// <summary>
    /// Reads after the base fields in a fixed order: kind, flags, identifier, record size, entry
    /// count, max point count, bounds, then one entry per counted item.
    /// </summary>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ResourceHolder8 holder = element as ResourceHolder8;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        base.WriteChunk(element, reader, record);
        holder.GetResource().SetKind(reader.ReadInt16());
        holder.GetResource().SetFlags(reader.ReadInt16());
        holder.GetResource().SetIdentifier(reader.ReadInt32());
        holder.GetResource().SetRecordSize(reader.ReadInt16());
        holder.GetResource().SetEntryCount(reader.ReadInt16());
        holder.GetResource().SetMaxPointCount(reader.ReadInt16());
        holder.GetResource().SetBounds(reader.ReadRectangle());
        // The array is sized from the entry count just read, so each slot is filled by the
        // following loop.
        holder.GetResource().SetEntries(new PointSetBounds[holder.GetResource().GetEntryCount()]);
        for (int i = 0; i < holder.GetResource().GetEntryCount(); i++)
        {
            holder.GetResource().GetEntries()[i] = new PointSetBounds();
            ImageHeaderCodec.ReadEntry(holder.GetResource().GetEntries()[i], reader);
        }
    }

    /// <summary>
    /// Writes the same field order that WriteChunk reads. The record size is first written as a
    /// placeholder and later overwritten with the measured length.
    /// </summary>
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ResourceHolder8 holder = element as ResourceHolder8;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        int maxPoints;
        long end;
        long start = writer.GetStream().Position;
        writer.WriteInt16(holder.GetResource().GetKind());
        writer.WriteInt16(holder.GetResource().GetFlags());
        writer.WriteInt32(holder.GetResource().GetIdentifier());
        long sizePosition = writer.GetStream().Position;
        writer.WriteInt16(holder.GetResource().GetRecordSize());
        // With no entries, both the entry count and the max point count are written as zero, and
        // the entry loop below is skipped.
        if (holder.GetResource().GetEntries() == null)
        {
            writer.WriteInt16(0);
            writer.WriteInt16(0);
        }
        else
        {
            writer.WriteInt16((short)holder.GetResource().GetEntries().Length);
            maxPoints = 0;
            for (int i = 0; i < holder.GetResource().GetEntries().Length; i++)
            {
                // Keeps the largest Points().Length. Entries with 3, 7 and 5 points give 7.
                maxPoints = maxPoints < holder.GetResource().GetEntries()[i].Points().Length ? holder.GetResource().GetEntries()[i].Points().Length : maxPoints;
            }

            writer.WriteInt16((short)maxPoints);
        }

        writer.WriteRectangle(holder.GetResource().GetBounds());
        if (holder.GetResource().GetEntries() != null)
        {
            for (int j = 0; j < holder.GetResource().GetEntries().Length; j++)
            {
                ImageHeaderCodec.WriteEntry(holder.GetResource().GetEntries()[j], writer);
            }
        }

        // The size covers the bytes from the kind field to the end of the last entry.
        end = writer.GetStream().Position;
        short size = (short)(end - start);
        // Seeks back to the placeholder, writes the real size and restores the end position, so
        // later writes continue after the record.
        writer.GetStream().Position = sizePosition;
        writer.WriteInt16(size);
        writer.GetStream().Position = end;
    }
}

internal sealed class PaletteSerializer2 : ShapeStyleLoader
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ContextHolder10 holder = element as ContextHolder10;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        base.WriteChunk(element, reader, record);
        // The first word must be 768, which is the same constant WriteHeader writes, or loading
        // fails.
        if (reader.ReadUInt16() != 768)
        {
            throw new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923761416));
        }

        // A 16-bit count follows, then that many 32-bit values.
        int count = reader.ReadUInt16();
        holder.GetContext().SetValues(reader.ReadInt32Array(count));
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ContextHolder10 holder = element as ContextHolder10;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteInt16(768);
        writer.WriteWord(holder.GetContext().GetValues().Length);
        writer.WriteInt32Array(holder.GetContext().GetValues());
    }
}

internal sealed class PixelDataSerializer : ShapeStyleLoader
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        DocumentPayload payload = element as DocumentPayload;
        if (payload == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        base.WriteChunk(element, reader, record);
        ImageHeaderIO.ReadHeader(payload.GetHeader(), reader, true);
        long width = payload.GetHeader().GetWidth();
        long bitsPerPixel = payload.GetHeader().GetBitsPerPixel();
        long height = payload.GetHeader().GetHeight();
        // Negative width, bit depth or height are rejected before any size arithmetic is done.
        if (width < 0 || bitsPerPixel < 0 || height < 0)
        {
            throw new ZenviNor.CadExceptions.ImageLoadException("Invalid bitmap dimensions.");
        }

        // Row length in bits is rounded up to a whole number of 16-bit words and then converted to
        // bytes. Width 10 at 1 bit gives (10 + 15) >> 4 << 1 = 2 bytes per row, so height 4 gives
        // 8 bytes.
        long computedSize = (width * bitsPerPixel + 15 >> 4 << 1) * height;
        // The size must fit in an int because ReadBytes takes an int count.
        if (computedSize > int.MaxValue)
        {
            throw new ZenviNor.CadExceptions.ImageLoadException("Invalid bitmap dimensions.");
        }

        int size = (int)computedSize;
        // An 18-byte block sits between the header and the pixel bytes.
        payload.SetPrimaryData(reader.ReadBytes(18));
        payload.SetSecondaryData(reader.ReadBytes(size));
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        DocumentPayload payload = element as DocumentPayload;
        if (payload == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        ImageHeaderIO.WriteHeader(payload.GetHeader(), writer);
        // Writes the stored 18-byte block only when it has exactly that length, otherwise 18 zero
        // bytes. Either way the layout stays readable by WriteChunk.
        if (payload.GetPrimaryData() != null && payload.GetPrimaryData().Length == 18)
        {
            writer.WriteBytes(payload.GetPrimaryData());
        }
        else
        {
            writer.WriteBytes(new byte[18]);
        }

        writer.WriteBytes(payload.GetSecondaryData());
    }
}

internal sealed class ReferenceSlot : CounterBase
{
    private RecordHeader reference;
    public RecordHeader GetReference()
    {
        return reference;
    }

    public void SetReference(RecordHeader value)
    {
        reference = value;
    }
}

internal sealed class CallbackSlot : CounterBase
{
    private ComponentFlags callback;
    public ComponentFlags GetCallback()
    {
        return callback;
    }

    public void SetCallback(ComponentFlags value)
    {
        callback = value;
    }
}

internal sealed class BitmapBlockWriter : ProcessorBase2
{
    /// <summary>
    /// Builds a TableRecord4 from the payload's image header and pairs it with the pixel bytes in a
    /// StreamBundle. It registers the bundle under the payload's key in the render state's brush
    /// resources.
    /// </summary>
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        DocumentPayload payload = element as DocumentPayload;
        if (payload == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        StreamBundle bundle = new StreamBundle();
        TableRecord4 header = new TableRecord4();
        // Header fields are copied with these pairings: planes to SetVersion, width to
        // SetSizeValue, height to SetFlagBits and bit depth, converted by BitmapWriter, to
        // SetOwner.
        header.SetVersion(payload.GetHeader().GetPlanes());
        header.SetSizeValue(payload.GetHeader().GetWidth());
        header.SetFlagBits(payload.GetHeader().GetHeight());
        header.SetOwner(BitmapWriter.GetBitsPerPixelFormat(payload.GetHeader().GetBitsPerPixel()));
        header.SetLeftIndex(0);
        header.SetRightIndex(0);
        header.SetOwnerHandle(BitmapCompression.Rgb);
        header.SetIndex(40);
        // The count value and the header bytes both come from the payload's secondary data, so the
        // count always equals the length of the bytes registered.
        header.SetCountValue(payload.GetSecondaryData().Length);
        bundle.SetSourceInfo(header);
        bundle.SetHeaderBytes(payload.GetSecondaryData());
        OwnerLinkPair link = new OwnerLinkPair();
        link.SetStateKind(Brush2.None);
        link.SetPayload(bundle);
        // Registration uses the payload key, so a later element looks up its bundle under the same
        // key.
        state.GetBrush().GetResources().Register(payload.GetKey(), link);
    }
}

[StringValue]
internal sealed class FileHeaderParser : IBlobDecoder
{
    [System.Runtime.CompilerServices.SpecialName]
    public int GetVersion()
    {
        return 1016;
    }

    /// <summary>
    /// Data shorter than 112 bytes throws an error carrying the still-empty content. Otherwise the
    /// array becomes the payload without further checks.
    /// </summary>
    public BinaryRecord Decode(byte[] data)
    {
        StreamableContent content = new StreamableContent();
        if (data.Length < 112)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774477), content);
        }

        content.SetPayload(data);
        return content;
    }
}

internal static class RecordCodec
{
    /// <summary>
    /// Field order is font, paint, size, alignment, style index, format, spacing, vertical offset,
    /// location, anchor, bounds. WriteRecord must keep exactly this order.
    /// </summary>
    public static TextElement ReadRecord(System.IO.BinaryReader reader)
    {
        TextElement element = new TextElement();
        element.SetFont((Font)reader.ReadInt32());
        element.SetPaint((Paint)reader.ReadInt32());
        element.SetSize(reader.ReadSingle());
        element.SetAlignment(reader.ReadInt32());
        element.SetStyleIndex(reader.ReadInt32());
        element.SetFormat((Format)reader.ReadInt32());
        element.SetSpacing(reader.ReadSingle());
        element.SetOffsetY(reader.ReadSingle());
        element.SetLocation(PointFIO.ReadPointF(reader));
        element.SetAnchor(PointFIO.ReadPointF(reader));
        // The bounds layout depends on the font value, so the font has to be read before the
        // bounds.
        element.SetBounds(FlagSerializer2.ReadFlaggedRecord(element.GetFont(), reader));
        return element;
    }

    /// <summary>
    /// Mirrors ReadRecord field by field. The font is passed to the bounds writer so that it
    /// chooses the layout the reader expects.
    /// </summary>
    public static void WriteRecord(TextElement element, System.IO.BinaryWriter writer)
    {
        writer.Write((int)element.GetFont());
        writer.Write((int)element.GetPaint());
        writer.Write(element.GetSize());
        writer.Write(element.GetAlignment());
        writer.Write(element.GetStyleIndex());
        writer.Write((int)element.GetFormat());
        writer.Write(element.GetSpacing());
        writer.Write(element.GetOffsetY());
        PointFIO.WritePointF(element.GetLocation(), writer);
        PointFIO.WritePointF(element.GetAnchor(), writer);
        FlagSerializer2.WriteFlaggedRecord(element.GetBounds(), element.GetFont(), writer);
    }
}

internal static class FlagsCodec2
{
    public static bool HasOptionalFields(EntityFlags flags)
    {
        return (flags & EntityFlags.OptionalFields) != 0;
    }

    /// <summary>
    /// Each optional part is read only when its flag is set, always in the order transform, buffer,
    /// metadata. WriteOptionalFields uses the same tests and order.
    /// </summary>
    public static StyleBundle ReadOptionalFields(EntityFlags flags, System.IO.BinaryReader reader)
    {
        StyleBundle bundle = new StyleBundle();
        // Transform and Metadata require every bit of their mask, while Buffer below accepts any
        // of its bits.
        if ((flags & EntityFlags.Transform) == EntityFlags.Transform)
        {
            bundle.SetLayout(TransformSerializer2.ReadTransform(reader));
        }

        FloatArrayBase style = null;
        if ((flags & EntityFlags.Buffer) != 0)
        {
            // The SampleBuffer bit chooses between the record reader and the path-data reader for
            // the buffer part.
            if ((flags & EntityFlags.SampleBuffer) == 0)
            {
                style = RecordSerializer15.Read(reader);
            }
            else
            {
                style = PathDataSerializer.ReadPathData(reader);
            }
        }

        bundle.SetStyle(style);
        if ((flags & EntityFlags.Metadata) == EntityFlags.Metadata)
        {
            bundle.SetMetadata(PointSerializer.ReadPoint(reader));
        }

        return bundle;
    }

    public static void WriteOptionalFields(StyleBundle bundle, EntityFlags flags, System.IO.BinaryWriter writer)
    {
        if ((flags & EntityFlags.Transform) == EntityFlags.Transform)
        {
            TransformSerializer2.WriteTransform(bundle.GetLayout(), writer);
        }

        if ((flags & EntityFlags.Buffer) != 0)
        {
            if ((flags & EntityFlags.SampleBuffer) == 0)
            {
                // The style is cast to the type that matches the flag, so it must have been
                // produced for the same flag combination.
                RecordSerializer15.Write(bundle.GetStyle() as PixelBuffer7, writer);
            }
            else
            {
                PathDataSerializer.WritePathData(bundle.GetStyle() as SampleBuffer7, writer);
            }
        }

        if ((flags & EntityFlags.Metadata) == EntityFlags.Metadata)
        {
            PointSerializer.WritePoint(bundle.GetMetadata(), writer);
        }
    }
}

internal sealed class SizeInfoCodec
{
    /// <summary>
    /// Reads three 32-bit values in order into the first, second and third index.
    /// </summary>
    public static ChannelLayout ReadSizeInfo(System.IO.BinaryReader reader)
    {
        ChannelLayout layout = new ChannelLayout();
        layout.SetFirstIndex(reader.ReadInt32());
        layout.SetSecondIndex(reader.ReadInt32());
        layout.SetThirdIndex(reader.ReadInt32());
        return layout;
    }
}

[StringValue]
internal sealed class PaddingChar
{
    private char fillChar;
    public char GetFillChar()
    {
        return fillChar;
    }

    public void SetFillChar(char value)
    {
        fillChar = value;
    }

    /// <summary>
    /// Writes the fill character as a big-endian 16-bit value followed by the two bytes 0 and 1. A
    /// null stream throws before anything is written.
    /// </summary>
    public void Write(ZenviNor.StreamContainer stream, int options)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783636));
        }

        // Casting the char to short keeps all 16 bits, so characters above 0x7FFF produce the same
        // two bytes.
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes((short)fillChar));
        stream.Write(new byte[]{0, 1});
    }
}

internal sealed class NamedSpan : ReferenceResolutionException
{
    public string Name;
    public int Offset;
    public int Length;
    /// <summary>
    /// The name, offset and length are public fields set once here. Only the name appears in
    /// ToString.
    /// </summary>
    public NamedSpan(string name, int offset, int length, ICounterState state) : base(state)
    {
        Name = name;
        Offset = offset;
        Length = length;
    }

    /// <summary>
    /// Builds one of two five-part messages. When the owner is an IRasterSurface, the line number
    /// value is shown as a character; otherwise it is shown as a decimal number.
    /// </summary>
    public override string ToString()
    {
        if (Owner is IRasterSurface)
        {
            string[] charParts = new string[5];
            charParts[0] = ResourceStrings2.GetString(-923329508);
            charParts[1] = ((char)GetLineNumberValue()).ToString();
            charParts[2] = ResourceStrings2.GetString(-923329025);
            charParts[3] = Name;
            charParts[4] = ResourceStrings2.GetString(-923329336);
            return string.Concat(charParts);
        }

        string[] parts = new string[5];
        parts[0] = ResourceStrings2.GetString(-923329083);
        parts[1] = GetLineNumberValue().ToString();
        parts[2] = ResourceStrings2.GetString(-923329063);
        parts[3] = Name;
        parts[4] = ResourceStrings2.GetString(-923329336);
        return string.Concat(parts);
    }
}

internal sealed class PropertyReferenceValueFactory : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new entity instance, so callers never share state through this factory.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertyReferenceValue4X3();
    }
}

internal sealed class TubeBundleTypeFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTubeBundleType4X3();
    }
}

internal sealed class UriReferenceTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcURIReference4X3();
    }
}

internal sealed class ArbitraryClosedProfileFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcArbitraryClosedProfileDef2X3();
    }
}
