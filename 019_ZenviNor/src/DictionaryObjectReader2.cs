/// <summary>
/// Decodes one DWG object into a DetailViewStyle in three stages. ReadBody reads the common object
/// header and then a fixed run of style fields, and ReadTail collects every remaining object
/// reference into the entries list. ReadExtraData takes the collection of all readers and turns
/// those references into owner handles and up to six named handle slots, so it finds nothing unless
/// ReadBody has run first. ReadCommonData adds the style to the document's object table, whether or
/// not the references were resolved.
/// </summary>
internal class DictionaryObjectReader2 : DwgObjectReader
{
    /// <summary>
    /// Reference codes tested in ReadExtraData; an entry with any other code is skipped.
    /// </summary>
    private const int SoftOwnerReference = 4;
    private const int HardOwnerReference = 3;
    private const int HardReference = 5;

    /// <summary>
    /// The style being filled; it is the same object handed to the base reader.
    /// </summary>
    protected DetailViewStyle Dictionary;
    /// <summary>
    /// References in stream order, filled by ReadTail and walked by ReadExtraData.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> entries;

    public DictionaryObjectReader2(DetailViewStyle dictionary, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType type, DimensionData version) : base(dictionary, type, version)
    {
        this.Dictionary = dictionary;
        this.SetEntries(new System.Collections.Generic.List<HandleEntry>());
    }

    public override void ReadBody()
    {
        // Every handle in this reader is turned into a string with the same resource format
        // string, so the owner and slot strings take the same form as ObjectHandle.
        this.Dictionary.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(this.Dictionary.XdataContainer);
        this.GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        // Each read advances the stream position, so the order of reads from here to ReadTail must
        // match the stored field order exactly.
        this.Dictionary.Numreactors = this.ReadInt();
        this.GetHelpReader().__nafba8b74e603200b51aadd67();
        this.GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        this.Dictionary.Version = this.ReadShort();
        this.Dictionary.StyleName = this.ReadText();
        this.Dictionary.IsEnabled = this.ReadBit();
        // Hook for subclasses to read extra fields between IsEnabled and the view type; it does
        // nothing here.
        this.ReadVersionFields();
        this.Dictionary.SetViewType(this.ReadShort());
        this.Dictionary.SetFlags(this.ReadInt());
        this.Dictionary.SetKind(this.ReadColorIndex());
        this.Dictionary.SetWidth(this.ReadDoubleField());
        this.Dictionary.SetLabel(this.ReadText());
        this.Dictionary.SetHeight(this.ReadDoubleField());
        this.Dictionary.SetAlignment(this.ReadByteValue());
        this.Dictionary.SetShadeMode(this.ReadColorIndex());
        this.Dictionary.SetScale(this.ReadDoubleField());
        this.Dictionary.SetPrecision(this.ReadShort());
        this.Dictionary.SetStyle(this.ReadColorIndex());
        this.Dictionary.SetColor(this.ReadColorIndex());
        this.Dictionary.SetOffset(this.ReadDoubleField());
        this.Dictionary.SetLayer(this.ReadInt());
        this.Dictionary.SetAngle(this.ReadDoubleField());
        this.Dictionary.SetWeight(this.ReadInt());
        this.Dictionary.SetComment(this.ReadText());
        this.Dictionary.SetLinetype(this.ReadShort());
        this.Dictionary.SetPriority(this.ReadColorIndex());
        this.Dictionary.SetVisibility(this.ReadShort());
        this.Dictionary.SetGroup(this.ReadColorIndex());
        this.Dictionary.SetFlag(this.ReadByteValue());
        this.ReadTail();
    }

    public override void ReadExtraData(EntityCollection objects)
    {
        // Codes 3 and 4 set the hard and soft owner; if several entries carry the same code, the
        // last one that resolves wins.
        foreach (HandleEntry reference in this.GetEntries())
        {
            if (reference.GetCode() == SoftOwnerReference)
            {
                DwgObjectReader softOwner = objects.FindByHandle(reference.GetHandle());
                if (softOwner != null)
                {
                    this.Dictionary.SoftOwner = softOwner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
            if (reference.GetCode() == HardOwnerReference)
            {
                // A hard owner is kept only when the reader found is a CadDictionaryObject; any
                // other reader is ignored.
                CadDictionaryObject hardOwner = objects.FindByHandle(reference.GetHandle()) as CadDictionaryObject;
                if (hardOwner != null)
                {
                    this.Dictionary.HardOwner = hardOwner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
            if (reference.GetCode() != HardReference)
            {
                continue;
            }
            DwgObjectReader target = objects.FindByHandle(reference.GetHandle());
            // A nonzero handle with no reader is dropped. A zero handle is kept and formatted
            // directly, with no lookup.
            if (reference.GetHandle() != 0 && target == null)
            {
                continue;
            }
            string text = ((reference.GetHandle() != 0) ? target.GetHandle2().ToString(ResourceStrings2.GetString(-923316904)) : reference.GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
            string text2 = text;
            // Hard references fill the first empty slot among Prefix, Suffix, Template, Path and
            // Source, in that order, and every later one overwrites Target. With seven hard
            // references, the first five fill those slots and the seventh ends up in Target.
            if (string.IsNullOrEmpty(this.Dictionary.GetPrefix()))
            {
                this.Dictionary.SetPrefix(text2);
            }
            else if (string.IsNullOrEmpty(this.Dictionary.GetSuffix()))
            {
                this.Dictionary.SetSuffix(text2);
            }
            else if (string.IsNullOrEmpty(this.Dictionary.GetTemplate()))
            {
                this.Dictionary.SetTemplate(text2);
            }
            else if (string.IsNullOrEmpty(this.Dictionary.GetPath()))
            {
                this.Dictionary.SetPath(text2);
            }
            else if (string.IsNullOrEmpty(this.Dictionary.GetSource()))
            {
                this.Dictionary.SetSource(text2);
            }
            else
            {
                this.Dictionary.SetTarget(text2);
            }
        }
    }

    /// <summary>
    /// Only registers the style; it does not depend on ReadExtraData having run.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document)
    {
        CadDocument2 cadDocument = document;
        cadDocument.GetObjectTable().Add(Dictionary);
    }

    protected System.Collections.Generic.List<HandleEntry> GetEntries()
    {
        return this.entries;
    }

    protected void SetEntries(System.Collections.Generic.List<HandleEntry> references)
    {
        this.entries = references;
    }

    protected virtual void ReadVersionFields()
    {
    }

    protected override void ReadTail()
    {
        // Reads references until the position comes within 24 of the stream's czfd value, leaving
        // that last stretch unread.
        while (GetPosition() < GetStream().czfd() - 24)
        {
            this.GetEntries().Add(this.ReadObjectRef());
        }
    }
}
