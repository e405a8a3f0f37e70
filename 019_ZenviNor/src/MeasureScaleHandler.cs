// ReSharper disable once CheckNamespace

internal sealed class MeasureScaleHandler : RecordBase4
{

    private ElementHolder2 pageScale;

    private ElementHolder2 measure;

    private ElementHolder2 unitsPerMeasure;

    /// <summary>
    /// Page scale takes priority: when it is present, the current X and Y scales are multiplied by
    /// its pair and the method returns without reading measure. Otherwise both measure and
    /// units-per-measure are needed, and each scale becomes the render width divided by the
    /// converted unit value; for example, a width of 800 over a converted 400 gives a scale of 2.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        // This throws InvalidCastException if the state is not also an IRecordBuffer.
        IRecordBuffer buffer = (IRecordBuffer) state;
        IRenderOptions options = state.GetContext();
        if (pageScale != null)
        {
            float[] pageScaleValues = RecordBase4.GetFloatPair(pageScale);
            buffer.GetCurrent().GetScale().SetScaleX(
                buffer.GetCurrent().GetScale().GetScaleX() * pageScaleValues[0]);
            buffer.GetCurrent().GetScale().SetScaleY(
                buffer.GetCurrent().GetScale().GetScaleY() * pageScaleValues[1]);
            buffer.SetVisible(true);
            return;
        }

        if (measure != null)
        {
            int measurement = ((IndexedEntry) measure).GetIndex();
            // Only indexes 0 to 2 map to a unit. Any other value leaves both the scale and the
            // visibility unchanged.
            if (measurement >= 0 && measurement <= 2)
            {
                Brush6 measurementUnit = (Brush6) measurement;
                if (unitsPerMeasure != null)
                {
                    float[] unitsPerMeasureValues = RecordBase4.GetFloatPair(unitsPerMeasure);
                    float scaleX = options.GetWidth() / LayoutMath.ConvertFromUnit(unitsPerMeasureValues[0], measurementUnit);
                    float scaleY = options.GetWidth() / LayoutMath.ConvertFromUnit(unitsPerMeasureValues[1], measurementUnit);
                    buffer.GetCurrent().GetScale().SetScaleX(scaleX);
                    buffer.GetCurrent().GetScale().SetScaleY(scaleY);
                    buffer.SetVisible(true);
                }
            }
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(119);
    }

    /// <summary>
    /// Writes the three held elements in a fixed order (page scale, measure, units per measure),
    /// then the marker byte 119, which GetName also reports in hex.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(pageScale, writer);
        RecordBase4.WriteObject(measure, writer);
        RecordBase4.WriteObject(unitsPerMeasure, writer);
        writer.WriteByte(119);
    }

    /// <summary>
    /// Each payload is checked on its own, so an element goes to its matching slot and replaces any
    /// earlier element there. Elements with any other payload are dropped.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 element)
    {
        if (element.GetPayload() == PrintCommand.PageScale)
        {
            pageScale = element;
        }

        if (element.GetPayload() == PrintCommand.Measure)
        {
            measure = element;
        }

        if (element.GetPayload() == PrintCommand.UnitsPerMeasure)
        {
            unitsPerMeasure = element;
        }
    }

    public ElementHolder2 PageScale()
    {
        return pageScale;
    }

    public void SetPageScale(ElementHolder2 value)
    {
        pageScale = value;
    }

    public ElementHolder2 Measure()
    {
        return measure;
    }

    public void SetMeasure(ElementHolder2 value)
    {
        measure = value;
    }

    public ElementHolder2 UnitsPerMeasure()
    {
        return unitsPerMeasure;
    }

    public void SetUnitsPerMeasure(ElementHolder2 value)
    {
        unitsPerMeasure = value;
    }
}
