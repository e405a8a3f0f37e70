/*
 * Collects up to three holders, routed by payload into the measure, units-per-measure and
 * error-report slots, and applies them to the rendering context when visited. Measure indices 0 to
 * 2 set a Brush6 mode on the context. When a units-per-measure value is also present, it sets a
 * width and an opacity derived from that width. Serialization writes the three holders followed by
 * the marker byte 65, the same value that GetName formats as hex.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class MeasureEntry : RecordBase4
{
    private ElementHolder2 measure;

    private ElementHolder2 unitsPerMeasure;

    private ElementHolder2 errorReport;

    /// <summary>
    /// Only measure indices 0, 1 and 2 have an effect. A missing measure or any other index leaves
    /// the context untouched, and in that case the units value is ignored too.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        IRenderOptions options = state.GetContext();
        if (measure != null)
        {
            switch (((IndexedEntry)(object)measure).GetIndex())
            {
                case 0:
                case 1:
                case 2:
                    options.__n8f852bafe180ea1b5dba5aaf((Brush6)((IndexedEntry)(object)measure).GetIndex());
                    if (unitsPerMeasure != null)
                    {
                        // The units value is converted into a width through the context's
                        // transform. The opacity is then computed from the stored width, so the
                        // width must be set first.
                        float num = GetUnitsValue();
                        options.SetWidth(LayoutMath.ConvertFromUnit(num, options.GetTransform()));
                        float opacity = LayoutMath.SeventyTwoPerValue(options.GetWidth());
                        ((CanvasNode)(object)state.GetContext()).SetOpacity(opacity);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Both coordinate forms must have equal components: X 2 and Y 2 give 2, while X 2 and Y 3
    /// throw NotSupportedException. An XyPosition value is also written to standard output. Any
    /// other holder type raises ArgumentException naming its type.
    /// </summary>
    private float GetUnitsValue()
    {
        if ((object)unitsPerMeasure is XyPosition)
        {
            float num = ((XyPosition)(object)unitsPerMeasure).GetX();
            float num2 = ((XyPosition)(object)unitsPerMeasure).GetY();
            if (num != num2)
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-922803913) + num.ToString() + ResourceStrings2.GetString(-922803463) + num2.ToString());
            }
            Console.Out.WriteLine(ResourceStrings2.GetString(-922803508) + num.ToString());
            return num;
        }
        if ((object)unitsPerMeasure is ObjectTypeEntry)
        {
            int num3 = ((ObjectTypeEntry)(object)unitsPerMeasure).GetFirstIndex();
            int num4 = ((ObjectTypeEntry)(object)unitsPerMeasure).GetSecondIndex();
            if (num3 != num4)
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-922803913) + num3.ToString() + ResourceStrings2.GetString(-922803463) + num4.ToString());
            }
            return num3;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-922803541) + DataTypeTable.GetTypeName(unitsPerMeasure.GetOwner()));
    }

    [SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(65);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(measure, writer);
        RecordBase4.WriteObject(unitsPerMeasure, writer);
        RecordBase4.WriteObject(errorReport, writer);
        writer.WriteByte(65);
    }

    /// <summary>
    /// Holders with other payloads are ignored. A later holder with the same payload replaces the
    /// earlier one.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.Measure)
        {
            measure = holder;
        }
        else if (holder.GetPayload() == PrintCommand.UnitsPerMeasure)
        {
            unitsPerMeasure = holder;
        }
        else if (holder.GetPayload() == PrintCommand.ErrorReport)
        {
            errorReport = holder;
        }
    }

    public ElementHolder2 GetMeasure()
    {
        return measure;
    }

    public void SetMeasure(ElementHolder2 value)
    {
        measure = value;
    }

    public ElementHolder2 GetUnitsPerMeasure()
    {
        return unitsPerMeasure;
    }

    public void SetUnitsPerMeasure(ElementHolder2 value)
    {
        unitsPerMeasure = value;
    }

    public ElementHolder2 GetErrorReport()
    {
        return errorReport;
    }

    public void SetErrorReport(ElementHolder2 value)
    {
        errorReport = value;
    }
}
