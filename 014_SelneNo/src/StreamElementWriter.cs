/// <summary>
/// Writes its data followed by an element holding the data length.
/// </summary>
internal sealed class StreamElementWriter : DescribedItem
{
    /// <summary>
    /// Element holding the data length.
    /// </summary>
    private IntValueElement extendedRightsType;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamElementWriter" /> class.
    /// </summary>
    /// <param name="block">The context instance.</param>
    internal StreamElementWriter(RenderContext3 block)
        : base(block)
    {
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public override void WriteTo(IndexTableWriter writer)
    {
        // The length element is rebuilt on each write so it holds the current buffer length.
        extendedRightsType = new IntValueElement(this.ayyf());
        extendedRightsType.SetValue((int)this.GetBuffer().Length);

        // save main data
        base.WriteTo(writer);

        // The length element is written after the main data, so the data comes first in the
        // stream.
        extendedRightsType.Accept(writer);
    }

    /// <summary>
    /// Write additional dataType info if exists.
    /// </summary>
    /// <param name="writer">The bytes stream.</param>
    internal override void WriteContent(IndexTableWriter writer)
    {
        // This relies on WriteTo having set the length element first; calling it on its own finds
        // the field null.
        writer.aslm(StringTable.GetString(1522555842), this.extendedRightsType.ayyh());
    }

    /// <summary>
    /// Gets path to the reserved property without parts specific to data type.
    /// </summary>
    internal override string Describe()
    {
        // The path is fixed and does not depend on the data type.
        return "8BXM/AdobeXMP";
    }
}
