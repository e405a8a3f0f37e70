/// <summary>
/// Turns elements from a document reader into document nodes, reads a size-prefixed binary record
/// header, and provides several small helpers used during import. FieldNodeVisitor looks at the
/// reader's current element name and passes the writer to field, subdocument, listener, marker,
/// smart-tag or child handling. DrawingRecord2.ReadRecord lets the header's leading size select the
/// field layout, then seeks past the whole header. ObserverList forwards each node replacement to
/// every observer it holds, and ValueWrapper2 wraps values into an ArgumentList and emits it next
/// to a data block. ElementState is an immutable group, kind and flag triple that answers kind
/// questions and maps kinds to lookup strings.
/// </summary>
internal sealed class DocumentProcessingException2 : System.Exception
{
    public DocumentProcessingException2()
    : base()
    {
    }

    public DocumentProcessingException2(string message)
    : base(message)
    {
    }

}

/// <summary>
/// Visitor that turns each child element into nodes on the writer's current parent, using the
/// reader held by the writer.
/// </summary>
internal sealed class FieldNodeVisitor : ElementSink
{
    /// <summary>
    /// Matches the element's local name against fixed names, and the first match wins. Names with
    /// no match become a smart tag if the writer allows them. Otherwise NodeListener gets the
    /// element. If it declines, the children are still processed so their content is kept. The
    /// listener receives a new FontProperties, not the incoming properties.
    /// </summary>
    protected override void ProcessCurrent(DocumentWriter3 writer, FontProperties properties)
    {
        ReaderBase2 reader = writer.GetReader();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076270647))
        {
            FieldWriter2.Write(writer);
        }

        else if (name == StringTable2.Lookup(-2076404176))
        {
            // The subdocument path comes from passing the document's OriginalFileName and the
            // attribute value to UriPathHelper.ReplaceFileName. When the attribute is absent, the
            // value passed is an empty string.
            string path = UriPathHelper.ReplaceFileName(((ZenbeMex.Document) writer.GetDocument()).OriginalFileName, reader.GetAttribute(StringTable2.Lookup(-2076936386), string.Empty));
            writer.GetCurrentParent().AppendChildInternal(new ZenbeMex.SubDocument(writer.GetDocument(), path));
        }

        else if (name == StringTable2.Lookup(-2076887506))
        {
            NodeListener.GetInstance().Process(writer);
        }

        else if (name == StringTable2.Lookup(-2076799955))
        {
            this.elementReader.Read(writer);
        }

        else if (name == StringTable2.Lookup(-2076316835) || name == StringTable2.Lookup(-2076316855))
        {
            ProcessMarker(writer);
        }

        else if (writer.AllowsSmartTags())
        {
            this.ReadSmartTag(writer);
        }

        else if (!NodeListener.GetInstance().TryProcess(writer, new FontProperties()))
        {
            this.ProcessChildren(writer);
        }
    }

    /// <summary>
    /// Moves the reader back from any attribute to the element and saves its name before the loop.
    /// ReadToNextChild needs that parent name to know when the children end. Each child found is
    /// passed to ProcessCurrent with the same properties.
    /// </summary>
    internal override void ProcessSequence(DocumentWriter3 writer, FontProperties properties)
    {
        ReaderBase2 reader = writer.GetReader();
        reader.MoveToElement();
        string name = reader.GetLocalName();
        while (reader.ReadToNextChild(name))
        {
            this.ProcessCurrent(writer, properties);
        }
    }

    /// <summary>
    /// Markers are only accepted while the writer is in the body. Anywhere else this throws
    /// InvalidOperationException. An element name other than the two marker names is skipped up to
    /// its end.
    /// </summary>
    private static void ProcessMarker(DocumentWriter3 writer)
    {
        if (writer.IsInBody())
        {
            string name = writer.GetReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076316835))
            {
                MarkerReader.ReadFirst(writer);
            }

            else if (name == StringTable2.Lookup(-2076316855))
            {
                MarkerReader.ReadSecond(writer);
            }

            else
            {
                writer.GetReader().SkipToEnd();
            }
        }

        else
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076661313));
        }
    }

    /// <summary>
    /// Creates a SmartTag from the element's namespace URI and local name and pushes it, so child
    /// content is appended inside the tag. Each attribute other than one excluded name becomes a
    /// CustomXmlProperty. The PopNode after the children must match this PushNode, or later nodes
    /// land under the wrong parent.
    /// </summary>
    private void ReadSmartTag(DocumentWriter3 writer)
    {
        ReaderBase2 reader = writer.GetReader();
        ZenbeMex.Markup.SmartTag smartTag = new ZenbeMex.Markup.SmartTag(writer.GetDocument());
        smartTag.Uri = reader.GetNamespaceUri();
        smartTag.Element = reader.GetLocalName();
        writer.PushNode(smartTag);
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() != StringTable2.Lookup(-2076945409))
            {
                ZenbeMex.Markup.CustomXmlProperty property = new ZenbeMex.Markup.CustomXmlProperty(reader.GetLocalName(), reader.GetNamespaceUri(), reader.GetValue());
                smartTag.Properties.AddInternal(property);
            }
        }

        this.ProcessChildren(writer);
        writer.PopNode(ZenbeMex.NodeType.SmartTag);
    }

    /// <summary>
    /// Reader used for one specific element name, supplied by the constructor.
    /// </summary>
    private readonly ElementReader elementReader;
    internal FieldNodeVisitor(ElementReader elementReader)
    {
        this.elementReader = elementReader;
    }
}

/// <summary>
/// Base for binary drawing records: subclasses write themselves to a BinaryWriter and report their
/// byte size and kind.
/// </summary>
internal abstract class DrawingRecord2
{
    public abstract void WriteTo(System.IO.BinaryWriter writer);

    public abstract int GetSize();

    public abstract int GetKind();

    protected DrawingRecord2()
    {
    }

    /// <summary>
    /// The leading Int32 is the header size and selects the layout. Size 12 uses four UInt16
    /// fields: 4 + 4×2 = 12 bytes. Every other size reads Int32 left and top plus UInt16 width and
    /// height, which is 16 bytes including the size. Any size other than 16 then reads six more
    /// 32-bit fields, for 16 + 24 = 40 bytes.
    /// </summary>
    public static ShapeRecord ReadRecord(System.IO.BinaryReader reader)
    {
        long position = reader.BaseStream.Position;
        int headerSize = reader.ReadInt32();
        ShapeRecord record = new ShapeRecord();
        {
            switch (headerSize)
            {
                case 12:
                {
                    record.SetLeft((int) reader.ReadUInt16());
                    record.SetTop((int) reader.ReadUInt16());
                    record.SetWidth(reader.ReadUInt16());
                    record.SetHeight(reader.ReadUInt16());
                }
                break;

                default:
                {
                    record.SetLeft(reader.ReadInt32());
                    record.SetTop(reader.ReadInt32());
                    record.SetWidth(reader.ReadUInt16());
                    record.SetHeight(reader.ReadUInt16());
                    if (headerSize != 16)
                    {
                        record.SetStyle((ColorDepthKind) reader.ReadUInt32());
                        record.SetFlags(reader.ReadUInt32());
                        record.SetX(reader.ReadInt32());
                        record.SetY(reader.ReadInt32());
                        record.SetOffset(reader.ReadUInt32());
                        record.SetLength(reader.ReadUInt32());
                    }
                }
                break;
            }

            // Seeks to start plus the declared size, whatever was actually read. A 64-byte header
            // therefore skips its 24 trailing bytes, and the next read starts at the following
            // record.
            reader.BaseStream.Position = position + headerSize;
            return record;
        }
    }
}

internal sealed class EmptyContainer : Sentinel
{
    public EmptyContainer()
    {
    }
}

/// <summary>
/// Composite replacer that forwards Replace to each observer in the order they were added.
/// </summary>
internal sealed class ObserverList : INodeReplacer
{
    private readonly System.Collections.Generic.List<INodeReplacer> observers;
    internal ObserverList()
    {
        this.observers = new System.Collections.Generic.List<INodeReplacer>();
    }

    /// <summary>
    /// Drops null entries and always returns a new list, even an empty one. The caller gets a
    /// replacer that is never null. A null array throws when foreach starts.
    /// </summary>
    internal static INodeReplacer Combine(INodeReplacer[] replacers)
    {
        ObserverList list = new ObserverList();
        foreach (INodeReplacer replacer in replacers)
        {
            if (replacer != null)
            {
                list.AddObserver(replacer);
            }

        }

        return list;
    }

    /// <summary>
    /// Duplicates are not checked, so an observer added twice is called twice per replacement.
    /// </summary>
    internal void AddObserver(INodeReplacer observer)
    {
        this.observers.Add(observer);
    }

    /// <summary>
    /// List.Remove removes only the first equal entry, so one call undoes one add.
    /// </summary>
    internal void RemoveObserver(INodeReplacer observer)
    {
        this.observers.Remove(observer);
    }

    /// <summary>
    /// Changing the list from inside an observer's Replace makes the List enumerator throw
    /// InvalidOperationException. An exception from one observer stops the calls to the observers
    /// after it.
    /// </summary>
    void INodeReplacer.Replace(ZenbeMex.Node oldNode, ZenbeMex.Node newNode)
    {
        System.Collections.Generic.List<INodeReplacer>.Enumerator enumerator = this.observers.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                INodeReplacer observer = enumerator.Current;
                {
                    observer.Replace(oldNode, newNode);
                }
            }
        }
        finally
        {
            enumerator.Dispose();
        }
    }
}

/// <summary>
/// Factory whose ProcessNodes wraps the arguments in an EvalResult and returns a PropertyBag5
/// holding one NamedAttribute. The attribute is built from the factory's name, that result and
/// flag.
/// </summary>
internal sealed class NamedExpressionFactory : DocumentVisitor7
{
    internal override PropertyBag5 ProcessNodes(ArgumentList3 arguments, bool flag, bool option)
    {
        EvalResult result = new EvalResult(arguments);
        return new PropertyBag5(new NamedAttribute(this.GetName(), result, flag));
    }

    /// <summary>
    /// Passes the name to the base with false as its second argument.
    /// </summary>
    internal NamedExpressionFactory(string name)
    : base(name, false)
    {
    }
}

internal sealed partial class ValueWrapper2 : NodeBase2
{
    private readonly DataBlock2 data;
    private readonly ArgumentList arguments;
    private readonly int count;
    /// <summary>
    /// Builds a two-item list, with the data block added first using (false, 0) and the argument
    /// list second, and wraps it in a ValueCollection2. The item order decides the output order.
    /// </summary>
    public override AsnObject ToAsnObject()
    {
        ItemList5 items = new ItemList5(2);
        items.Add(false, 0, this.data);
        items.Add(this.arguments);
        return new ValueCollection2(items);
    }

    /// <summary>
    /// Null gives null, and an existing ValueWrapper2 is returned as is. Any other value is
    /// converted with ArgumentList.Create.
    /// </summary>
    public static ValueWrapper2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        else
        {
            ValueWrapper2 wrapper = value as ValueWrapper2;
            if (wrapper != null)
            {
                return wrapper;
            }

            else
            {
                return new ValueWrapper2(ArgumentList.Create(value));
            }
        }
    }

    public static ValueWrapper2 Wrap(SourceStream stream, bool flag)
    {
        return new ValueWrapper2(ArgumentList.Create(stream, flag));
    }

    /// <summary>
    /// Same as Wrap except that ArgumentList.CreateAlternate builds the argument list.
    /// </summary>
    public static ValueWrapper2 WrapAlternate(SourceStream stream, bool flag)
    {
        return new ValueWrapper2(ArgumentList.CreateAlternate(stream, flag));
    }

    public DataBlock2 GetLeft()
    {
        return this.data;
    }

    public int GetCount()
    {
        return this.count;
    }
}

/// <summary>
/// Immutable descriptor, set once by the constructor. Kinds come in start, middle and end forms,
/// each with an open and a pair variant, plus Block, AltBlock and None. The predicates combine
/// these with the group and the flag.
/// </summary>
internal sealed class ElementState
{
    private readonly ElementGroup group;
    private readonly ElementKind kind;
    private readonly ElementFlag flag;
    public bool IsNotStartKind()
    {
        return !this.IsStartKind();
    }

    internal bool IsOutsideStart()
    {
        return !this.IsStartKind();
    }

    internal bool IsStartOnly()
    {
        return this.IsStartKind();
    }

    /// <summary>
    /// Despite the name, this is just !IsStartKind, so end kinds also give true.
    /// </summary>
    internal bool IsNotStartOrEnd()
    {
        return !this.IsStartKind();
    }

    public bool HasPairOrFlag()
    {
        return this.IsPairKind() || this.HasFlag();
    }

    /// <summary>
    /// True only when both kind and flag are None.
    /// </summary>
    public bool IsPlainValue()
    {
        return !this.HasKind() && !this.HasFlag();
    }

    /// <summary>
    /// True for None, the end kinds and AltBlock. It is false for start and middle kinds and for
    /// Block.
    /// </summary>
    public bool IsNotSpecial()
    {
        return !this.IsStartKind() && !this.IsMiddleKind() && this.GetKind() != ElementKind.Block;
    }

    internal bool HasKind()
    {
        return this.GetKind() != ElementKind.None;
    }

    internal bool IsFlagPrimary()
    {
        return this.GetFlag() == ElementFlag.Primary;
    }

    internal bool IsFlagSecondary()
    {
        return this.GetFlag() == ElementFlag.Secondary;
    }

    internal bool HasFlag()
    {
        return this.GetFlag() != ElementFlag.None;
    }

    internal bool IsStartKind()
    {
        ElementKind current = this.GetKind();
        return current == ElementKind.StartOpen || current == ElementKind.StartPair;
    }

    private bool IsMiddleKind()
    {
        ElementKind current = this.GetKind();
        return current == ElementKind.MiddleOpen || current == ElementKind.MiddlePair;
    }

    private bool IsEndKind()
    {
        ElementKind current = this.GetKind();
        return current == ElementKind.EndOpen || current == ElementKind.EndPair;
    }

    private bool IsMiddleOrEndKind()
    {
        return this.IsMiddleKind() || this.IsEndKind();
    }

    internal bool IsBlockKind()
    {
        return this.GetKind() == ElementKind.Block || this.GetKind() == ElementKind.AltBlock;
    }

    private bool IsPairKind()
    {
        return this.GetKind() == ElementKind.StartPair || this.GetKind() == ElementKind.MiddlePair || this.GetKind() == ElementKind.EndPair;
    }

    internal bool HasAnyFlag()
    {
        return this.HasFlag();
    }

    /// <summary>
    /// For example, MiddlePair gives true and MiddleOpen with no flag gives false, while any kind
    /// with the Secondary flag gives true.
    /// </summary>
    internal bool IsInlineKind()
    {
        return this.GetKind() == ElementKind.MiddlePair || this.GetKind() == ElementKind.EndPair || this.IsBlockKind() || this.IsFlagSecondary();
    }

    /// <summary>
    /// Start kinds and None are excluded unless some flag is set.
    /// </summary>
    internal bool IsContainerKind()
    {
        return this.IsMiddleOrEndKind() || this.IsBlockKind() || this.HasFlag();
    }

    internal bool IsPairOrFlagged()
    {
        return this.IsPairKind() || this.HasFlag();
    }

    internal bool IsPairOrHasFlag()
    {
        return this.IsPairKind() || this.HasFlag();
    }

    internal bool HasFlagOnly()
    {
        return this.HasFlag();
    }

    internal bool IsPrimaryFlagged()
    {
        return this.IsFlagPrimary();
    }

    internal bool HasSecondFlag()
    {
        return this.HasFlag();
    }

    internal bool IsPrimaryFlag()
    {
        return this.IsFlagPrimary();
    }

    public bool IsFirstGroup()
    {
        return this.GetGroup() == ElementGroup.First;
    }

    /// <summary>
    /// Also true for end kinds in any group.
    /// </summary>
    public bool IsFirstGroupOrEnd()
    {
        return this.GetGroup() == ElementGroup.First || this.IsEndKind();
    }

    public bool IsAltBlock()
    {
        return this.GetKind() == ElementKind.AltBlock;
    }

    /// <summary>
    /// Each open/pair pair shares one name, and Block and AltBlock share one. Kind None reaches the
    /// default branch, which calls the empty hook and returns an empty string.
    /// </summary>
    internal string GetKindName()
    {
        switch (this.GetKind())
        {
            case ElementKind.StartOpen:
            case ElementKind.StartPair:
            {
                return StringTable2.Lookup(-2076898735);
            }

            case ElementKind.MiddleOpen:
            case ElementKind.MiddlePair:
            {
                return StringTable2.Lookup(-2076934533);
            }

            case ElementKind.EndOpen:
            case ElementKind.EndPair:
            {
                return StringTable2.Lookup(-2076955947);
            }

            case ElementKind.Block:
            case ElementKind.AltBlock:
            {
                return StringTable2.Lookup(-2076955955);
            }

            default:
            {
                OnUnexpectedKind();
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Block returns an empty string on purpose, so an empty result does not by itself mean the
    /// kind was unexpected.
    /// </summary>
    internal string GetKindLabel()
    {
        switch (this.GetKind())
        {
            case ElementKind.StartPair:
            case ElementKind.MiddlePair:
            case ElementKind.EndPair:
            {
                return StringTable2.Lookup(-2076887882);
            }

            case ElementKind.StartOpen:
            {
                return StringTable2.Lookup(-2076887890);
            }

            case ElementKind.MiddleOpen:
            case ElementKind.EndOpen:
            {
                return StringTable2.Lookup(-2076887258);
            }

            case ElementKind.AltBlock:
            {
                return StringTable2.Lookup(-2076887850);
            }

            case ElementKind.Block:
            {
                return string.Empty;
            }

            default:
            {
                OnUnexpectedKind();
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Start, middle and end kinds have no prefix, and only the two block kinds get one.
    /// </summary>
    internal string GetPrefix()
    {
        if (this.IsStartKind() || this.IsMiddleOrEndKind())
        {
            return string.Empty;
        }

        else
        {
            if (this.IsBlockKind())
            {
                return StringTable2.Lookup(-2076955963);
            }

            else
            {
                OnUnexpectedKind();
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Uses the same lookups that GetKindName uses for start and middle kinds, chosen by flag. Flag
    /// None gives an empty string.
    /// </summary>
    internal string GetPrimaryName()
    {
        if (this.IsFlagPrimary())
        {
            return StringTable2.Lookup(-2076898735);
        }

        else
        {
            if (this.IsFlagSecondary())
            {
                return StringTable2.Lookup(-2076934533);
            }

            else
            {
                OnUnexpectedKind();
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Primary has no secondary name, and flag None also gives an empty string after the hook.
    /// </summary>
    internal string GetSecondaryName()
    {
        if (this.IsFlagPrimary())
        {
            return string.Empty;
        }

        else
        {
            if (this.IsFlagSecondary())
            {
                return StringTable2.Lookup(-2076955918);
            }

            else
            {
                OnUnexpectedKind();
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Hook called by every unexpected branch. It does nothing, so those callers go on to return an
    /// empty string.
    /// </summary>
    private static void OnUnexpectedKind()
    {
    }

    public ElementGroup GetGroup()
    {
        return this.group;
    }

    public ElementKind GetKind()
    {
        return this.kind;
    }

    public ElementFlag GetFlag()
    {
        return this.flag;
    }

    /// <summary>
    /// Default state: Default group, no kind, no flag, so IsPlainValue is true.
    /// </summary>
    public ElementState()
    : this(ElementGroup.Default, ElementKind.None, ElementFlag.None)
    {
    }

    public ElementState(ElementGroup group, ElementKind kind, ElementFlag flag)
    {
        this.group = group;
        this.kind = kind;
        this.flag = flag;
    }

    /// <summary>
    /// Block and AltBlock are placed in the First group and every other kind in Default, so
    /// IsFirstGroup holds for block states created here. The flag is always None.
    /// </summary>
    internal static ElementState FromKind(ElementKind kind)
    {
        ElementGroup group;
        if (kind != ElementKind.Block && kind != ElementKind.AltBlock)
        {
            group = ElementGroup.Default;
        }

        else
        {
            group = ElementGroup.First;
        }

        return new ElementState(group, kind, ElementFlag.None);
    }
}
