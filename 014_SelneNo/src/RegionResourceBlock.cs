using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class RegionResourceBlock : MetadataBlock
{
    /// <summary>
    /// The region items
    /// </summary>
    internal List<PointD3> RegionItems;

    /// <summary>
    /// The region
    /// </summary>
    private ShortProperty region;

    /// <summary>
    /// Initializes a new instance of the <see cref="RegionResourceBlock"/> class.
    /// </summary>
    public RegionResourceBlock()
    {
        this.RegionItems = new List<PointD3>();
        SetMode(DxfEntityType.REGION);
        this.region = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, SR.AcDbRegion);
    }

    /// <summary>
    /// Gets the region.
    /// </summary>
    /// <returns>The region.</returns>
    public ShortProperty GetRegion()
    {
        return this.region;
    }

    /// <summary>
    /// Sets the region.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetRegion(ShortProperty value)
    {
        this.region = value;
    }

    internal override void Accept(RecordVisitor context)
    {
        RecordVisitor iEntityAcceptable = context;
        iEntityAcceptable.VisitRecord13(this);
    }

    /// <summary>
    /// Saves the region to the specified stream.
    /// </summary>
    /// <param name="output">The output.</param>
    /// <param name="streamContainer">The StreamContainer.</param>
    internal override void WriteContent(DocumentWriter output, StreamContainer streamContainer)
    {
        this.SaveFields(output, streamContainer, "", false);

        output.WriteField(streamContainer, SR.SubclassMarker, SR.AcDbRegion, AutoCadVersion.NONE, 3, 1);

        output.WriteOptional(streamContainer, this.GetRegion());
        this.WriteTags(output, streamContainer);

        output.WriteXdata(streamContainer, this.XdataContainer);
    }
}
