/// <summary>
/// Reads and writes fields of a binary CAD drawing stream, resolves names for a stack-based formula
/// reader, and builds IFC entities, mask blocks and empty text. The CAD classes override base hooks
/// and run their own step, such as clearing a buffer or seeking to the owner handle, before or
/// around the base call. AssocNetworkSerializer and AcisDataObject read fields strictly in
/// sequence, so every read depends on earlier ones consuming the right bits. The formula classes
/// pop and push items on a shared DocumentReader3 stack. CadObjectFactory9 labels documents with
/// resource ids that NamedValueDispatcher.Close also branches on.
/// </summary>
internal sealed class AcisObjectLoader : DefaultSetupStep
{
    /// <summary>
    /// Clears the buffer before the base class initializes its state, so base initialization never
    /// sees leftover buffer content from an earlier use.
    /// </summary>
    public override void InitializeState()
    {
        ClearBuffer();
        base.InitializeState();
    }
    /// <summary>
    /// Brackets the base context write between StartNewBuffer and CommitBuffer, so everything the
    /// base writes lands in a fresh buffer that is committed only after the base returns; an
    /// exception in the base skips the commit.
    /// </summary>
    public override void ApplyContext(BitWriter5 writer)
    {
        StartNewBuffer();
        base.ApplyContext(writer);
        CommitBuffer();
    }
    /// <summary>
    /// Reads one integer and discards it, which only advances the stream past that field.
    /// </summary>
    protected override void Prepare()
    {
        ReadInt();
    }
    /// <summary>
    /// The zero is written through the reader field, not through a writer argument.
    /// </summary>
    protected override void ClearStream()
    {
        reader.WriteInteger(0);
    }
    /// <summary>
    /// The label is stored as a plain string field, read with ReadString here and written with
    /// WriteString in SetLabel, so the two must stay symmetric.
    /// </summary>
    internal override string GetLabel()
    {
        return ReadString();
    }
    internal override void SetLabel(string label)
    {
        WriteString(label);
    }
    /// <summary>
    /// Seeks to the owner handle first, so the base read-finish runs from that position.
    /// </summary>
    protected override void FinishRead()
    {
        SeekToOwnerHandle();
        base.FinishRead();
    }
    /// <summary>
    /// Resets the handle base before the base write, the write-side counterpart of the seek in
    /// FinishRead.
    /// </summary>
    protected override void FinishApply(BitWriter5 writer)
    {
        ResetHandleBase();
        base.FinishApply(writer);
    }
}
/// <summary>
/// Copies dimension values between a CadPolylineEntity and ezri plus the ordinate from GetOrdinate,
/// in both directions; its own body read and process steps do nothing.
/// </summary>
internal sealed class DimensionDataMapper : CadDimensionOrdinateObject, IEventRegistrar
{
    public override void ReadBody()
    {
    }
    public override void Process(BitWriter5 writer)
    {
    }
    /// <summary>
    /// Copies nine values from the handler into ezri and the ordinate; a handler that is not a
    /// CadPolylineEntity, including null, is ignored. Each getter here pairs with one setter in
    /// Unsubscribe.
    /// </summary>
    public void Subscribe(CadEntityHandler2 handler)
    {
        CadPolylineEntity entity = handler as CadPolylineEntity;
        if (entity == null)
        {
            return;
        }
        ezri.DefinitionPoint = entity.GetStartPoint();
        ezri.MiddleTextLocation = entity.GetEndPoint();
        ezri.DimensionType = entity.GetFlags8();
        ezri.BlockTranslationVector = entity.GetThirdPoint();
        ezri.Text = entity.GetText();
        // Thickness is always wrapped as a non-null value, so after Subscribe HorizontalDirection
        // has a value.
        ezri.HorizontalDirection = new System.Nullable<double>(entity.GetThickness());
        ezri.TextRotationAngle = entity.GetWidth();
        GetOrdinate().Definition13 = entity.GetCenterPoint();
        GetOrdinate().Definition14 = entity.GetAxisPoint();
    }
    /// <summary>
    /// Writes the same nine values back to the polyline in the order Subscribe read them;
    /// non-polyline or null handlers are ignored.
    /// </summary>
    public void Unsubscribe(CadEntityHandler2 handler)
    {
        CadPolylineEntity entity = handler as CadPolylineEntity;
        if (entity == null)
        {
            return;
        }
        entity.SetStartPoint(ezri.DefinitionPoint);
        entity.SetEndPoint(ezri.MiddleTextLocation);
        // In an unchecked context the cast keeps only the low 8 bits, so a DimensionType of 300
        // would be stored as 44.
        entity.SetFlags5((byte)ezri.DimensionType);
        entity.SetThirdPoint(ezri.BlockTranslationVector);
        entity.SetText(ezri.Text);
        // A null HorizontalDirection is written as a thickness of 0.
        entity.SetThickness(ezri.HorizontalDirection.GetValueOrDefault());
        entity.SetWidth(ezri.TextRotationAngle);
        entity.SetCenterPoint(GetOrdinate().Definition13);
        entity.SetAxisPoint(GetOrdinate().Definition14);
    }
}
/// <summary>
/// Clears the buffer before the base body read and seeks to the owner handle before the base tail
/// read, the same order AcisObjectLoader and AcisDataObject use.
/// </summary>
internal sealed class ProxyObjectBase : TextContextObject
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
/// <summary>
/// Reads an associative network object field by field from the bit stream into the network it was
/// constructed with, then registers that network in the document's object table.
/// </summary>
internal class AssocNetworkSerializer : DwgObjectReader
{
    /// <summary>
    /// The target object; the same instance is also passed to the base constructor.
    /// </summary>
    private readonly ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocNetwork network;
    public AssocNetworkSerializer(ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocNetwork network, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document) : base(network, objectType, document)
    {
        this.network = network;
    }
    /// <summary>
    /// Fields are read strictly in stream order and each count read here drives the loop that
    /// follows it, so reordering any read shifts every later field. Each handle is converted with
    /// ComputeRelativeHandle and formatted with the same resource format string before it is stored
    /// as text.
    /// </summary>
    public override void ReadBody()
    {
        network.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(network.XdataContainer);
        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        // Numreactors is stored before SoftOwner is read and later bounds the reactor loop; a zero
        // or negative count reads no reactors.
        network.Numreactors = ReadInt();
        GetHelpReader().__nafba8b74e603200b51aadd67();
        network.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        network.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        for (int reactorIndex = 0; reactorIndex < network.Numreactors; reactorIndex++)
        {
            network.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
        network.ClassVersion = ReadShort();
        network.GeometryStatus = ReadInt();
        network.OwningNetwork = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        network.ActionBody = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        network.ActionIndex = ReadInt();
        network.MaxAssocDependencyIndex = ReadInt();
        // Each dependency is a bit followed by a handle, read in that order because object
        // initializers run in textual order; with a count of 2 the stream holds bit, handle, bit,
        // handle.
        int dependencyCount = ReadInt();
        for (int dependencyIndex = 0; dependencyIndex < dependencyCount; dependencyIndex++)
        {
            network.Dependencies.Add(new ZenviNor.FileFormats.Cad.CadObjects.Assoc.AssocActionDependency()
            {
                IsOwned = ReadBit(),
                Dependency = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904))
            });
        }
        int ownedParamCount = ReadInt();
        for (int paramIndex = 0; paramIndex < ownedParamCount; paramIndex++)
        {
            network.OwnedParams.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
        network.SetOwnerVersion(ReadInt());
        network.SetParentIndex(ReadInt());
        network.SetStateCode(ReadInt());
        network.NetworkVersion = ReadShort();
        network.NetworkActionIndex = ReadInt();
        // A second list with the same bit-then-handle layout as the dependencies.
        int actionCount = ReadInt();
        for (int actionIndex = 0; actionIndex < actionCount; actionIndex++)
        {
            network.NetworkActions.Add(new ZenviNor.FileFormats.Cad.CadObjects.Assoc.AssocActionDependency()
            {
                IsOwned = ReadBit(),
                Dependency = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904))
            });
        }
        int ownedActionCount = ReadInt();
        for (int ownedActionIndex = 0; ownedActionIndex < ownedActionCount; ownedActionIndex++)
        {
            network.OwnedNetworkActions.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
    }
    /// <summary>
    /// Nothing extra is read for this object type.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities)
    {
    }
    /// <summary>
    /// Adds the network filled by ReadBody to the object table; calling this before ReadBody would
    /// register an object with unset fields.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(network);
    }
}
/// <summary>
/// Reads the ACIS payload and trailing data of an entity into the object held in acisObject, which
/// has to be set through SetAcisObject before reading.
/// </summary>
internal class AcisDataObject : CadEntityHandler2
{
    private ZenviNor.FileFormats.Cad.CadObjects.CadObjectWithAcisData acisObject;
    /// <summary>
    /// Byte patterns for ReadAcisData: headerPattern decides text versus binary, and the three
    /// terminators end the scan in each mode.
    /// </summary>
    private readonly byte[] headerPattern;
    private readonly byte[] textTerminator;
    private readonly byte[] alternateTerminator;
    private readonly byte[] binaryTerminator;
    protected ZenviNor.FileFormats.Cad.CadObjects.CadObjectWithAcisData GetAcisObject()
    {
        return acisObject;
    }
    protected void SetAcisObject(ZenviNor.FileFormats.Cad.CadObjects.CadObjectWithAcisData value)
    {
        acisObject = value;
    }
    /// <summary>
    /// A set first bit returns true at once. Otherwise one bit is skipped, a version short picks
    /// the payload layout, the collected bytes are copied onto the ACIS object with the binary
    /// flag, and the method returns true for RegionEntity or else reads optional trailing data and
    /// returns its final bit.
    /// </summary>
    public override bool HasExtendedData()
    {
        BitBuffer buffer = GetStream();
        long position = GetPosition();
        // The position is advanced by hand after indexing the buffer, which reads one bit without
        // a ReadBit call.
        SetPosition(position + 1L);
        if (buffer[position])
        {
            return true;
        }
        BitBuffer skippedBuffer = GetStream();
        position = GetPosition();
        SetPosition(position + 1L);
        // This bit is consumed only to move past it; its value is discarded.
        _ = skippedBuffer[position];
        short version = ReadShort();
        System.Collections.Generic.IList<byte> data = new System.Collections.Generic.List<byte>();
        bool isBinary = false;
        switch (version)
        {
            // Version 1 stores chunks, each an integer length followed by that many bytes, until a
            // length of zero or less: lengths 3, 2, 0 collect 5 bytes over three passes. This
            // layout is always treated as binary.
            case 1:
            {
                long size;
                do
                {
                    size = ReadInt();
                    for (long index = 0; index < size; index++)
                    {
                        data.Add(ReadByteValue());
                    }
                }
                while (size > 0L);
                isBinary = true;
                break;
            }
            // Version 2 is scanned byte by byte up to a terminator, and ReadAcisData decides from
            // the header whether it is binary.
            case 2:
                isBinary = ReadAcisData(data);
                break;
            // Any other version throws, with the ACIS object's runtime type name appended to the
            // message.
            default:
                throw new System.Exception(ResourceStrings2.GetString(-923302342) + GetAcisObject().GetType().Name);
        }
        GetAcisObject().fpux(new byte[data.Count]);
        // All data.Count bytes are copied into the array returned by fpuw starting at index 0;
        // CopyTo throws if that array is shorter.
        data.CopyTo(GetAcisObject().fpuw(), 0);
        GetAcisObject().fpuv(isBinary);
        // Regions stop after the payload and report true without reading the optional trailing
        // section.
        if (this is RegionEntity)
        {
            return true;
        }
        // An outer bit gates the optional section; inside it a bit gates a 3D point that is read
        // and dropped, one integer is always skipped, and another bit gates two counted lists.
        if (ReadBit())
        {
            if (ReadBit())
            {
                ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint point = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
                Read3DPointInto(point);
            }
            ReadInt();
            if (ReadBit())
            {
                int pointCount = ReadInt();
                for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
                {
                    // One PointArrayEntity is constructed with this reader per count and added to
                    // fpuq.
                    GetAcisObject().fpuq.Add(new PointArrayEntity(this));
                }
                int reactorCount = ReadInt();
                for (int reactorIndex = 0; reactorIndex < reactorCount; reactorIndex++)
                {
                    // ReadReactors is virtual, so subclasses decide what each of the reactorCount
                    // entries reads.
                    ReadReactors();
                }
            }
        }
        // The final bit of the trailing data becomes the result.
        return ReadBit();
    }
    internal override string ReadText()
    {
        return ReadLabel();
    }
    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }
    protected virtual void OnReadStart()
    {
    }
    protected virtual void OnReadEnd()
    {
    }
    /// <summary>
    /// Default reactor handling constructs one CadPolygonMesh2 from this reader and adds it to
    /// fpur.
    /// </summary>
    protected virtual void ReadReactors()
    {
        GetAcisObject().fpur.Add(new CadPolygonMesh2(this));
    }
    protected override void ReadTail()
    {
        // Seeks to the owner handle before the base tail read, matching ProxyObjectBase.
        SeekToOwnerHandle();
        base.ReadTail();
    }
    protected override void WriteFields(BitWriter5 writer)
    {
        // Resets the handle base before the base writes its fields.
        ResetHandleBase();
        base.WriteFields(writer);
    }
    /// <summary>
    /// Scans bytes into target until a terminator is seen and returns whether the payload is
    /// binary. The first headerPattern.Length bytes are compared to headerPattern and any mismatch
    /// marks the payload binary; later bytes are matched against binaryTerminator or
    /// alternateTerminator in binary mode, or textTerminator in text mode.
    /// </summary>
    private bool ReadAcisData(System.Collections.Generic.IList<byte> target)
    {
        // matched counts consecutive terminator bytes seen so far; index counts every byte to tell
        // header bytes from body bytes.
        int matched = 0, index = 0;
        byte value;
        bool isBinary = false;
        try
        {
            bool reading = true;
            do
            {
                value = ReadByteValue();
                if (index < headerPattern.Length)
                {
                    if (!isBinary && headerPattern[index] != value)
                    {
                        isBinary = true;
                    }
                }
                else if (isBinary)
                {
                    // Both binary terminators share one matched counter: a byte advances it if it
                    // equals the next byte of either terminator, checking binaryTerminator first,
                    // and a byte equal to neither resets it to 0.
                    if (value != binaryTerminator[matched])
                    {
                        if (value != alternateTerminator[matched])
                        {
                            matched = 0;
                        }
                        else
                        {
                            ++matched;
                            if (matched == alternateTerminator.Length)
                            {
                                reading = false;
                            }
                        }
                    }
                    else
                    {
                        ++matched;
                        if (matched == binaryTerminator.Length)
                        {
                            reading = false;
                        }
                    }
                }
                else if (value != textTerminator[matched])
                {
                    matched = 0;
                }
                else
                {
                    ++matched;
                    if (matched == textTerminator.Length)
                    {
                        reading = false;
                    }
                }
                // index advances for every byte, so the header comparison covers exactly the first
                // headerPattern.Length bytes; each byte, the terminator included, is appended to
                // target before the loop condition is tested.
                ++index;
                target.Add(value);
            }
            while (reading);
        }
        catch (System.IndexOutOfRangeException)
        {
            // An IndexOutOfRangeException from inside the scan is rethrown as a general exception
            // carrying a resource message.
            throw new System.Exception(ResourceStrings2.GetString(-923302376));
        }
        return isBinary;
    }
}
internal static class CadObjectFactory9
{
    /// <summary>
    /// Chooses the writer type by drawing version: AC1024 and AC1027 each map to one type, and any
    /// other version throws NotImplementedException.
    /// </summary>
    public static IFlushable2 CreateObject(ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion version, BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadLine line)
    {
        if (version == ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1024)
        {
            return CreateObject<CadEntityPartWriter>(writer, line, ResourceStrings2.GetString(-923302336));
        }
        if (version == ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1027)
        {
            return CreateObject<LineEntity>(writer, line, ResourceStrings2.GetString(-923302317));
        }
        throw new System.NotImplementedException();
    }
    /// <summary>
    /// Builds a DimensionData labelled with label and constructs T through reflection with writer,
    /// line and document in that order, so T needs a public constructor taking those three;
    /// otherwise Activator throws at runtime.
    /// </summary>
    private static IFlushable2 CreateObject<T>(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadLine line, string label) where T : IFlushable2
    {
        object[] arguments = new object[3];
        arguments[0] = writer;
        arguments[1] = line;
        DimensionData document = new DimensionData();
        document.SetLabel(label);
        arguments[2] = document;
        return (IFlushable2)System.Activator.CreateInstance(typeof(T), arguments);
    }
}
/// <summary>
/// When closed, writes a fixed run of 32-bit integers chosen by the label of its document.
/// </summary>
internal sealed class NamedValueDispatcher : CadObjectWriter
{
    public NamedValueDispatcher(BitWriter5 writer, DimensionData document) : base(document)
    {
        SetBuffer(writer);
    }
    /// <summary>
    /// Six labels write 0, 0, 1; four others write 0, 0, 1, 0; any other label throws
    /// ArgumentOutOfRangeException. Two of the second group use the resource ids CadObjectFactory9
    /// assigns, so documents labelled there get four integers.
    /// </summary>
    public override void Close()
    {
        string label = GetDocument().GetLabel();
        if (label == ResourceStrings2.GetString(-923302077)
            || label == ResourceStrings2.GetString(-923298413)
            || label == ResourceStrings2.GetString(-923302609)
            || label == ResourceStrings2.GetString(-923302588)
            || label == ResourceStrings2.GetString(-923302297)
            || label == ResourceStrings2.GetString(-923302294))
        {
            WriteBaseFields();
            return;
        }
        if (label == ResourceStrings2.GetString(-923302275)
            || label == ResourceStrings2.GetString(-923302336)
            || label == ResourceStrings2.GetString(-923302317)
            || label == ResourceStrings2.GetString(-923302362))
        {
            WriteExtendedFields();
            return;
        }
        throw new System.ArgumentOutOfRangeException();
    }
    private void WriteBaseFields()
    {
        WriteInt32(0);
        WriteInt32(0);
        WriteInt32(1);
    }
    /// <summary>
    /// Appends one more zero to the base sequence, so both layouts share their first three
    /// integers.
    /// </summary>
    private void WriteExtendedFields()
    {
        WriteBaseFields();
        WriteInt32(0);
    }
}
internal sealed class ObjectArrayLoader : NamedReference
{
    /// <summary>
    /// Fills the entries of the current context's cqpv with items popped from the reader's stack,
    /// after calling cqrh with the CmykColor4 name. A null reader, context or cqpv ends the call
    /// without change, and fewer stacked items than the required count throws.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }
        reader.GetCurrentContext().cqrh(new CmykColor4().GetName(), null);
        if (reader.GetCurrentContext().cqpv() == null)
        {
            return;
        }
        int count = reader.GetCurrentContext().cqpv().__n95879badde9b80890383f2da();
        if (reader.GetItemCount() < count)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923437288));
        }
        // Items are popped from the last slot to the first so the array keeps push order: with A,
        // B, C pushed and a count of 3, C goes to index 2 and A to index 0.
        TypedValue[] items = new TypedValue[count];
        for (int index = count - 1; index >= 0; index--)
        {
            items[index] = reader.PopItem();
        }
        reader.GetCurrentContext().cqpv().SetEntries(items);
    }
}
internal sealed class ObjectReferenceReader : NamedReference
{
    /// <summary>
    /// Replaces the top stack item, which must be a BooleanValue, with a StringKey built from cqrg
    /// of its value. An empty stack and a wrong type throw the same message, and in the wrong-type
    /// case the item has already been popped.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923431920));
        }
        TypedValue item = reader.PopItem();
        if (!(item is BooleanValue))
        {
            throw new System.Exception(ResourceStrings2.GetString(-923431920));
        }
        reader.PushItem(new StringKey(reader.GetCurrentContext().cqrg(((BooleanValue)item).GetValue())));
    }
}
/// <summary>
/// Resolves a name collected from the input, applies what it names, then attaches a fresh
/// FormulaTokenizer to continue reading.
/// </summary>
internal sealed class NamedReferenceLoader : TokenReaderBase2
{
    private readonly string name;
    internal NamedReferenceLoader(DocumentReader3 reader, string name = null) : base(reader)
    {
        this.name = name;
    }
    internal override bool IsTerminalSymbol()
    {
        return false;
    }
    /// <summary>
    /// One-character names that IsExcludedId accepts are looked up at once and must resolve to a
    /// NamedReference. Other names grow byte by byte until end of input or a byte that IsPendingId
    /// or IsAllowedId accepts, and the collected text is then looked up in the scopes.
    /// </summary>
    public override void ParseToken()
    {
        if (name.Length == 1 && cgbt().IsExcludedId(name.ToCharArray()[0]))
        {
            NamedReference single = cgbt().FindInScopes(name) as NamedReference;
            if (single == null)
            {
                throw new System.Exception(ResourceStrings2.GetString(-923431349) + name);
            }
            single.Accept(cgbt());
            cgbt().AttachSource(new FormulaTokenizer(cgbt(), -1));
            return;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder(name);
        while (true)
        {
            // -1 marks end of input, so a name at the very end still resolves; the stopping byte
            // is never appended to the name.
            int next = cgbt().ReadNextByte();
            if (next == -1 || cgbt().IsPendingId(next) || cgbt().IsAllowedId(next))
            {
                TypedValue value = cgbt().FindInScopes(builder.ToString());
                if (value == null)
                {
                    throw new System.Exception(ResourceStrings2.GetString(-923431369) + builder.ToString());
                }
                NamedReference reference = value as NamedReference;
                if (reference != null)
                {
                    reference.Accept(cgbt());
                }
                else if (value is StringKey)
                {
                    // A StringKey is formatted with two resource strings into a new input stream
                    // that is then loaded, so its text is read again as input rather than pushed
                    // as a value.
                    value.SetTypeInfo((BlockFlags)1);
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
                    writer.Write(ResourceStrings2.GetString(-923309554), value);
                    writer.Write(ResourceStrings2.GetString(-923334665));
                    // Flush moves the buffered text into the MemoryStream and the seek rewinds it;
                    // without both, LoadStream would find the stream empty or positioned at its
                    // end.
                    writer.Flush();
                    stream.Seek(0L, System.IO.SeekOrigin.Begin);
                    cgbt().LoadStream(stream);
                }
                else
                {
                    // Any other value is pushed onto the stack unchanged.
                    cgbt().PushItem(value);
                }
                // Each branch that succeeds ends by attaching a new FormulaTokenizer with -1, as
                // the one-character path does.
                cgbt().AttachSource(new FormulaTokenizer(cgbt(), -1));
                return;
            }
            // Each byte is widened directly to a char, so 65 becomes 'A' and values from 128 to
            // 255 map to the matching Latin-1 code points.
            builder.Append((char)next);
        }
    }
}
/// <summary>
/// Builds ZoomLevelStore blocks whose mask is a copy of one of the static byte tables, chosen by
/// level.
/// </summary>
internal sealed class BlockCipherFactory
{
    public static readonly byte[] TableRange0;
    public static readonly byte[] TableRange1;
    public static readonly byte[] TableRange2;
    public static readonly byte[] TableRange3;
    public static readonly byte[] TableRange4;
    public static readonly byte[] TableRange5;
    public static readonly byte[] TableRange6;
    public static readonly byte[] TableRange7;
    public static readonly byte[] TableRange8;
    /// <summary>
    /// Both public entry points go through BuildBlock; this one passes a null color.
    /// </summary>
    public static ZoomLevelStore CreateBlock(int level)
    {
        return BuildBlock(level, null);
    }
    public static ZoomLevelStore CreateBlockWithOptions(int level, Color5 color)
    {
        return BuildBlock(level, color);
    }
    /// <summary>
    /// Levels 1-2 use TableRange1, 3-10 TableRange2, 11-20 TableRange3, 21-35 TableRange4, 36-55
    /// TableRange5, 56-80 TableRange6 and 81-99 TableRange7, so level 40 gets TableRange5. Level
    /// 100 or more gets no mask and the out-of-range flag; level 0 or below gets no mask and no
    /// flag.
    /// </summary>
    private static ZoomLevelStore BuildBlock(int level, Color5 color)
    {
        byte[] source = null;
        bool outOfRange = false;
        if (level >= 1)
        {
            if (level > 0 && level < 3)
            {
                source = TableRange1;
            }
            else if (level > 2 && level < 11)
            {
                source = TableRange2;
            }
            else if (level > 10 && level < 21)
            {
                source = TableRange3;
            }
            else if (level > 20 && level < 36)
            {
                source = TableRange4;
            }
            else if (level > 35 && level < 56)
            {
                source = TableRange5;
            }
            else if (level > 55 && level < 81)
            {
                source = TableRange6;
            }
            else if (level > 80 && level < 100)
            {
                source = TableRange7;
            }
            else
            {
                outOfRange = true;
            }
        }
        // The table is copied so the store owns its own mask array and writes through it cannot
        // reach the shared static table.
        byte[] mask = null;
        if (source != null)
        {
            mask = new byte[source.Length];
            System.Array.Copy(source, 0, mask, 0, source.Length);
        }
        ZoomLevelStore store = new ZoomLevelStore(level);
        // Width is fixed at 16 for every level.
        store.SetWidth(16);
        store.__n7ad3cee5585f69aca8decce8(16);
        store.SetMaskData(mask);
        store.SetBrush(color);
        store.__nfddf061731ce0fe4edcead7b(outOfRange);
        return store;
    }
}
internal sealed class StructuralSurfaceMemberFactory2 : IEntityProvider2
{
    /// <summary>
    /// Returns a new instance on each call, so callers never share an entity.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralSurfaceMemberVarying4();
    }
}
internal sealed class EventTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new instance on each call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEventType4();
    }
}
internal sealed class SlabTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new instance on each call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSlabType4X3();
    }
}
internal sealed class AudioVisualApplianceTypeFactory2 : IEntityProvider2
{
    /// <summary>
    /// Returns a new instance on each call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAudioVisualApplianceType4X3();
    }
}
internal abstract class TextFormatterBase
{
    /// <summary>
    /// Ignores node and returns an empty string, since the StringBuilder is created empty and never
    /// appended to.
    /// </summary>
    public string GetEmptyText(PatternNode node)
    {
        string sb = new System.Text.StringBuilder().ToString();
        return sb;
    }
}
