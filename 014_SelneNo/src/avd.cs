using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

/// <summary>
/// Represents class for <see cref="CmxRectangleSpec"/> object handling.
/// </summary>
internal sealed class CmxRectangleHandler : ComponentBase2, IEncoder<CmxRectangleSpec>
{
    public CmxRectangleHandler()
    {
    }

    /// <inheritdoc />
    public void Encode(StreamFilterState state, CmxRectangleSpec cmxObject)
    {
        this.ReadPageNumberAndOffsets(state);
        this.ReadDataStep(state, cmxObject);
    }

    /// <inheritdoc />
    public void EncodeWithQuality(StreamFilterState state, CmxRectangleSpec cmxObject, byte step, int recordLengthMinusHeaderSize)
    {
        switch (step)
        {
            case 1:
                this.ReadPageNumberAndOffsets(state);
                break;
            case 2:
                this.ReadDataStep(state, cmxObject);
                break;
        }
    }

    /// <inheritdoc />
    public void EncodeWithTag(StreamFilterState state, CmxRectangleSpec cmxObject, ushort index)
    {
        state.GetContext().AddObjectToCollection(cmxObject);
    }

    private void ReadDataStep(StreamFilterState state, CmxRectangleSpec cmxObject)
    {
        cmxObject.CenterX = state.GetReader().ReadCoord();
        cmxObject.CenterY = state.GetReader().ReadCoord();
        cmxObject.Width = state.GetReader().ReadCoord();
        cmxObject.Height = state.GetReader().ReadCoord();
        cmxObject.Radius = state.GetReader().ReadCoord();
        cmxObject.Angle = state.GetReader().ReadDouble();
    }
}
