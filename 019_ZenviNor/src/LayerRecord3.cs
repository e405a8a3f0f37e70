/*
 * Fills a CAD layer table from a record and writes its colour back out. Reading sets the name,
 * runs the OnBeforeLoad hook, then stores the colour flags and extra index. When NegateColor is
 * set the stored colour is made negative, and writing turns a negative colour positive again
 * before passing it on. ReadCommonData adds the layer to the document's layers. ReadExtraData then
 * resolves owned handles into the hard owner, soft owner, line type name, plot style and material
 * references.
 */
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LayerRecord3 : CadOwnedObjectEntry
{
    private readonly CadLayerTable layer;
    protected bool NegateColor;

    public LayerRecord3(CadLayerTable layer, AcDbObjectType type, DimensionData jig)
        : base(layer, type, jig)
    {
        this.layer = layer;
    }

    public CadLayerTable GetLayerTable()
    {
        {
            return this.layer;
        }
    }

    public override bool ShouldReadChildren()
    {
        // The name is set before OnBeforeLoad runs and the colour is read after it, so a subclass
        // hook sees the name but not yet the colour.
        this.GetLayerTable().Name = this.GetTextValue();
        this.OnBeforeLoad();
        ExtendedRecord4 record = this.ReadCmColor();
        this.GetLayerTable().ColorId = record.GetFlags();
        this.GetLayerTable().Attribute420 = record.GetExtraIndex();
        // With NegateColor set, 7 becomes -7 and 0 becomes -1, while a colour that is already
        // negative is left as it is.
        if (this.NegateColor)
        {
            if (this.GetLayerTable().ColorId > 0)
                this.GetLayerTable().ColorId *= -1;
            else if (this.GetLayerTable().ColorId == 0)
                this.GetLayerTable().ColorId = -1;
        }
        return true;
    }

    protected virtual bool IsColorNegative()
    {
        return this.GetLayerTable().ColorId < 0;
    }

    public override bool ShouldWriteChildren()
    {
        this.OnAfterLoad();
        var colorId = this.GetLayerTable().ColorId;
        // Reverses the read-side negation on a local copy only, leaving the layer's ColorId
        // unchanged. -7 becomes 7 and -1 becomes 0, so 0 read as -1 returns to 0; values of 0 or
        // more pass through as they are.
        if (this.IsColorNegative())
        {
            if (colorId >= -1)
            {
                if (colorId == -1)
                    colorId = 0;
            }
            else
                colorId *= -1;
        }
        reader.ccuy(colorId);
        return true;
    }

    public override void ReadCommonData(CadDocument2 loader)
    {
        loader.GetLayers().Add(this.GetLayerTable());
    }

    public override void ReadExtraData(EntityCollection list)
    {
        base.ReadExtraData(list);
        // Later entries overwrite earlier ones, so with several matching entries of one kind the
        // last one wins.
        foreach (HandleEntry entry in this.GetOwnedItems())
        {
            // Code 3 entries are looked up by their raw handle for the hard owner. The same entry
            // is then resolved again through ComputeRelativeHandle below.
            if (entry.GetCode() == 3)
            {
                DwgObjectReader owner = list.FindByHandle(entry.GetHandle());
                if (owner != null)
                    this.GetLayerTable().HardOwner = owner.GetContainer().ObjectHandle;
            }
            // A layer table target sets the soft owner whatever the entry code is. Line type, plot
            // style and material targets count only for code 5, and any other or missing target is
            // skipped.
            DwgObjectReader target = list.FindByHandle(this.ComputeRelativeHandle(entry));
            if (target is CadLayerTableObject layerObject)
                this.GetLayerTable().SoftOwner = layerObject.GetLayerTable().ObjectHandle;
            else if (target is LineTypeRecord lineType && entry.GetCode() == 5)
                this.GetLayerTable().LineTypeName = lineType.GetLineType().Name;
            else if (target is WipeoutObjectReader plotStyle && entry.GetCode() == 5)
            {
                this.GetLayerTable().PlotStyleHandle = plotStyle.GetContainer().ObjectHandle;
            }
            else
            {
                if (!(target is MaterialWriter material) || entry.GetCode() != 5)
                    continue;
                this.GetLayerTable().MaterialHanlde = material.GetContainer().ObjectHandle;
            }
        }
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string value)
    {
        this.WriteLabel(value);
    }

    /// <summary>
    /// The layer name serves as this record's handle string.
    /// </summary>
    protected override string GetHandleString()
    {
        return this.GetLayerTable().Name;
    }

    protected override bool GetIsLinked()
    {
        return false;
    }

    protected override bool GetIsShared()
    {
        return false;
    }

    /// <summary>
    /// Empty hooks by default, run at the start of reading and of writing.
    /// </summary>
    protected virtual void OnBeforeLoad()
    {
    }

    protected virtual void OnAfterLoad()
    {
    }
}
