/*
 * Layer item whose name, text and attribute are read from and written to fields of a DocumentState
 * model. Child items, font metrics and the glyph table are created on first request under separate
 * locks. Items are indexed in MetadataBlock.Items; LoadItem decodes one by loading its payload
 * into a shared byte buffer and running it through an ActionOperation whose commands a
 * ShapeCommandHandler draws onto a new Canvas. ComputeFlags derives style flags from the secondary
 * name and italic angle.
 */
using System;
using System.Collections.Generic;

internal class ReportItemBase : LayerBase
{
    private DocumentState model;

    private CharacterCodeMap glyphTable;

    private FontMetrics metrics;

    private ImageSource source;

    /// <summary>
    /// Reused by every LoadItem call, which loads it with one payload and clears it afterwards.
    /// </summary>
    private ByteBuffer buffer;

    private List<double> values = new List<double>();

    private ChildItem primaryChild;

    private ChildItem secondaryChild;

    private readonly object primaryChildLock = new object();

    private readonly object secondaryChildLock = new object();

    private readonly object glyphTableLock = new object();

    private readonly object metricsLock = new object();

    internal ReportItemBase(ImageSource font) : base()
    {
        // Model and buffer are created here, so GetModel never returns null unless SetModel is
        // given null.
        this.model = new DocumentState();
        this.buffer = new ByteBuffer();
        this.source = font;
    }

    internal virtual DocumentState GetModel()
    {
        return this.model;
    }

    internal virtual void SetModel(DocumentState value)
    {
        this.model = value;
    }

    internal List<double> GetValues()
    {
        return this.values;
    }

    public override CellKind Binder
    {
        get
        {
            return CellKind.Type1;
        }
    }

    public override string Name
    {
        get
        {
            return this.GetModel().LayerInfo.PrimaryName;
        }
    }

    internal void SetName(string value)
    {
        this.GetModel().LayerInfo.PrimaryName = value;
    }

    public override string GetText()
    {
        return this.GetModel().SourceName;
    }

    internal void SetExpression(string value)
    {
        this.GetModel().SourceName = value;
    }

    /// <summary>
    /// Double-checked locking creates the child once; it captures the text at that moment, so later
    /// SetExpression calls do not change it.
    /// </summary>
    public override ChildItem GetPrimaryChild()
    {
        if (this.primaryChild == null)
        {
            lock (this.primaryChildLock)
            {
                if (this.primaryChild == null)
                {
                    this.primaryChild = new ChildItem(this.GetText());
                }
            }
        }
        return this.primaryChild;
    }

    internal override void AddChild(ChildItem value)
    {
        // Replaces the primary child directly, without taking the lock used by GetPrimaryChild.
        this.primaryChild = value;
    }

    public override ChildItem GetSecondaryChild()
    {
        if (this.secondaryChild == null)
        {
            lock (this.secondaryChildLock)
            {
                if (this.secondaryChild == null)
                {
                    this.secondaryChild = new ChildItem(this.GetText());
                }
            }
        }
        return this.secondaryChild;
    }

    internal override void RemoveChild(ChildItem value)
    {
        // Stores the value as the secondary child; passing null makes the next GetSecondaryChild
        // build a new one from the current text.
        this.secondaryChild = value;
    }

    public override string GetAttribute()
    {
        return this.GetModel().LayerInfo.SecondaryName;
    }

    internal void SetLabel(string value)
    {
        this.GetModel().LayerInfo.SecondaryName = value;
    }

    public override CellFlags GetFlags()
    {
        var flag = this.ComputeFlags();
        return flag;
    }

    public override int GetCount()
    {
        return this.GetModel().MetadataBlock.Items.Length;
    }

    public override IFontMetrics GetMetrics()
    {
        if (this.metrics == null)
        {
            lock (this.metricsLock)
            {
                if (this.metrics == null)
                {
                    this.metrics = new FontMetrics(this);
                }
            }
        }
        return this.metrics;
    }

    public override IGlyphTable GetGlyphTable()
    {
        if (this.glyphTable == null)
        {
            lock (this.glyphTableLock)
            {
                if (this.glyphTable == null)
                {
                    this.glyphTable = new CharacterCodeMap(this);
                }
            }
        }
        return this.glyphTable;
    }

    public virtual Canvas FindItem(string name)
    {
        Canvas glyph = null;
        // Returns null when the name is not in ItemIndex; the stored index is used as the position
        // in Items.
        if (this.GetModel().MetadataBlock.ItemIndex.ContainsKey(name))
        {
            glyph = this.LoadItem((uint)this.GetModel().MetadataBlock.ItemIndex[name]);
        }

        return glyph;
    }

    public Canvas LoadItem(uint charCode)
    {
        // The code is used as an array index, so a value past the end of Items throws before any
        // decoding.
        NamedBlob glyphInfo = this.GetModel().MetadataBlock.Items[(int)charCode];
        Canvas glyphInfo2 = new Canvas();
        var path = new ActionOperation(this.GetModel().MaskData.GetContent());
        var executor = new ShapeCommandHandler(path, this, glyphInfo2);
        // The handler must be attached before Accept, or the commands would have no target canvas.
        path.SetCurrentItem(executor);
        try
        {
            this.buffer.Load(glyphInfo.GetPayload());

            path.Accept(this.buffer);
        }
        finally
        {
            // Clearing in finally leaves the buffer empty for the next call, even when decoding
            // fails.
            this.buffer.Clear();
        }

        // Counts only items that decoded successfully, since an exception skips this line.
        elementCache.Increment(1);
        return glyphInfo2;
    }

    public override Canvas FindEntry(EquatableKey key)
    {
        var token = key as NamedToken;
        try
        {
            // Named tokens are resolved through ItemIndex; offset values index Items directly.
            if (token != null)
            {
                return this.FindItem(token.GetText());
            }

            var offset = key as OffsetValue;
            if (offset != null)
            {
                return this.LoadItem(offset.GetRawValue());
            }
        }
        catch (Exception)
        {
            // Any failure during lookup or decoding is turned into a null result.
            return null;
        }

        // Reached for a null key or any key that is neither a NamedToken nor an OffsetValue.
        throw new ParseException4(StringTable.DecodeString(2109582910));
    }

    public override EquatableKey[] GetEntries()
    {
        EquatableKey[] results = null;
        // Returns null, not an empty array, when the metadata block or its items are missing.
        if (this.GetModel().MetadataBlock != null && this.GetModel().MetadataBlock.Items != null)
        {
            results = new EquatableKey[this.GetModel().MetadataBlock.Items.Length];
            int index = 0;
            foreach (NamedBlob glyphInfo in this.GetModel().MetadataBlock.Items)
            {
                // Tokens follow the order of Items, so entry i refers to the item that LoadItem(i)
                // decodes.
                results[index] = new NamedToken(glyphInfo.GetLabel());
                index++;
            }
        }

        return results;
    }

    public override DefaultKind DefaultValue
    {
        get
        {
            return DefaultKind.KeepExisting;
        }
    }

    public override ImageSource GetSource()
    {
        return this.source;
    }

    internal override IAccessor CreateAccessor()
    {
        // Instances of the FileInfoEntry subclass refuse to create an accessor.
        if (this is FileInfoEntry)
        {
            throw new ImageFormatException3(StringTable.DecodeString(2109582970));
        }

        return new Accessor(this);
    }

    public override LayerBase AddElement(CellKind fixedSerifs)
    {
        // Only CellKind.Type1 is accepted, the same kind reported by Binder.
        if (fixedSerifs != CellKind.Type1)
        {
            throw new ImageFormatException3();
        }

        return ServiceLocator.GetInstance().GetExtraHandler().Create(this).Build();
    }

    private CellFlags ComputeFlags()
    {
        CellFlags rs = 0;
        var fontType = this.GetModel().LayerInfo.SecondaryName;
        var italicAngle = this.GetModel().LayerInfo.ItalicAngle;
        // The italic angle is checked only when a secondary name exists, so a null name gives
        // Sans_Serif even with a nonzero angle.
        if (fontType != null)
        {
            // Lowercasing makes the substring tests below ignore case.
            var lowerCase = fontType.ToLower();
            if (lowerCase.IndexOf(StringTable.DecodeString(2109476013)) != -1)
            {
                rs |= CellFlags.Serifed;
            }

            // Italic is set by a nonzero angle or by either of two marker substrings in the name.
            if (italicAngle != 0 || lowerCase.IndexOf(StringTable.DecodeString(2109476000)) != -1 || lowerCase.IndexOf(StringTable.DecodeString(2109593896)) != -1)
            {
                rs |= CellFlags.Italic;
            }
        }

        // Sans_Serif is the fallback only when neither serif nor italic was detected.
        if (rs == 0)
        {
            rs = CellFlags.Sans_Serif;
        }

        return rs;
    }
}
