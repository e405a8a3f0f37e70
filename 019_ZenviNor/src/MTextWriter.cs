using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;

/// <summary>
/// Writes a multi-line text entity. The order of the fields in HasExtraData is the order in the
/// file.
/// </summary>
internal class MTextWriter : EntityHandlerBase
{
    /// <summary>
    /// The MText to be written
    /// </summary>
    protected readonly CadMText mText;

    /// <summary>
    /// Initializes a new instance of the <see cref="MTextWriter" /> class.
    /// </summary>
    /// <param name="entities">The entities.</param>
    /// <param name="mText">The mText.</param>
    /// <param name="version">The version.</param>
    public MTextWriter(BitWriter5 entities, CadMText mText, DimensionData version) : base(entities, mText, AcDbObjectType.MTEXT, version)
    {
        this.mText = mText;
    }

    /// <summary>
    /// This always returns true after writing the fields, so the extra data is always reported as
    /// present.
    /// </summary>
    protected override bool HasExtraData()
    {
        this.WritePoint3D(this.mText.InsertionPoint);
        this.WritePoint3D(this.mText.ExtrusionDirection);
        this.WritePoint3D(this.mText.DirectionVector);
        this.WriteDouble(this.mText.ReferenceRectangleWidth);

        // The version hooks are called at fixed points in the field order, so an override only
        // adds data at its own slot.
        this.WriteColumnInfo();
        this.WriteDouble(this.mText.InitialTextHeight);
        this.WriteSmallInt((short)this.mText.AttachmentPoint);
        this.WriteSmallInt((short)this.mText.DrawingDirection);
        this.WriteDouble(this.mText.Extents);
        // When HorizontalWidth has no value, 0 is written so the field is never left out.
        this.WriteDouble(this.mText.HorizontalWidth.GetValueOrDefault());

        this.WriteString(mText.Text);

        this.WriteStyleData();
        this.WriteBackgroundData();
        this.WriteExtendedData();

        return true;
    }

    /// <summary>
    /// Writes the R14- MTEXT data.
    /// </summary>
    protected virtual void WriteColumnInfo()
    {
    }

    /// <summary>
    ///  Writes the R18+ MTEXT common data.
    /// </summary>
    protected virtual void WriteStyleData()
    {
    }

    /// <summary>
    ///  Writes the R21+ MTEXT data.
    /// </summary>
    protected virtual void WriteBackgroundData()
    {
    }

    /// <summary>
    ///  Writes the R2007+ MTEXT data.
    /// </summary>
    protected virtual void WriteExtendedData()
    {
    }

    /// <summary>
    /// Every string this writer emits, including the text body, goes through the string field
    /// encoding.
    /// </summary>
    public override void WriteString(string text)
    {
        this.WriteStringField(text);
    }
}
