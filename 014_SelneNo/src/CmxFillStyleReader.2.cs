using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

/// <summary>
/// Fill parser
/// </summary>
internal sealed class CmxFillStyleReader : IEncoder<CmxFillStyle>
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CmxFillStyleReader"/> class.
    /// </summary>
    public CmxFillStyleReader()
    {
    }
    #endregion

    /// <summary>
    /// Reads the fill color.
    /// </summary>
    /// <param name="state">The stream state.</param>
    /// <param name="fill"><see cref="CmxFillStyle"/> instance to proceed.</param>
    public void Encode(StreamFilterState state, CmxFillStyle fill)
    {
        this.ReadColor(state, fill);
    }

    /// <summary>
    /// Reads the fill color when the type is 1.
    /// </summary>
    /// <param name="state">The stream state.</param>
    /// <param name="fill">The fill style.</param>
    /// <param name="type">The type.</param>
    /// <param name="code">The code.</param>
    public void EncodeWithQuality(StreamFilterState state, CmxFillStyle fill, byte type, int code)
    {
        if (type == 1)
        {
            this.ReadColor(state, fill);
        }
    }

    /// <summary>
    /// Marks the fill as uniform and registers it.
    /// </summary>
    /// <param name="state">The stream state.</param>
    /// <param name="fill"><see cref="CmxFillStyle"/> instance to proceed.</param>
    /// <param name="operationCode">Operation code.</param>
    public void EncodeWithTag(StreamFilterState state, CmxFillStyle fill, ushort operationCode)
    {
        fill.FillType = FillTypes.Uniform;
        state.GetContext().AddFillStyle(fill);
    }

    private void ReadColor(
        StreamFilterState state,
        CmxFillStyle fill)
    {
        //read out the index of where the color we want is
        int colorIndex = state.GetReader().ReadUInt16();
        //skip past the codename dd, color style, selected flag   
        state.GetStream().Seek(0x02, global::System.IO.SeekOrigin.Current);
        // Set the color of the fill
        fill.Color1 = state.GetCache().GetColors()[colorIndex];
    }
}
