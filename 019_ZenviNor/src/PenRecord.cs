/*
 * Holds the pen settings of one print record as up to eight optional elements and applies them to
 * the current drawing state. WriteValue files each incoming element into a slot by its
 * PrintCommand payload. Accept then applies the filled slots to the buffer's current state in a
 * fixed order, so a null pen, handled last, clears any colour set in the same call. WriteMarker
 * writes the slots followed by the byte 121.
 */
using System;
using System.Text;

internal sealed class PenRecord : RecordBase4
{
	#region Fields

    /// <summary>
    /// Each slot stays null until WriteValue or its setter fills it; Accept skips null slots.
    /// </summary>
    private ElementHolder2 rgbColor;
    private ElementHolder2 grayLevel;
    private ElementHolder2 patternSelectId;
    private ElementHolder2 patternOrigin;
    private ElementHolder2 newDestinationSize;
    private ElementHolder2 primaryArray;
    private ElementHolder2 primaryDepth;
    private ElementHolder2 nullPen;
    #endregion

	#region Methods

    public override void Accept(IDocumentState state)
    {
        // The state must also implement IRecordBuffer, or this cast throws InvalidCastException.
        IRecordBuffer buffer = (IRecordBuffer)state;
        if (rgbColor != null)
        {
            // The RGB element must hold exactly as many values as OpcodeLookup gives for the RGB
            // model, else an ArgumentException reports the actual count; only the first three
            // values are used.
            int[] values = ToColorIndices(rgbColor);
            if (values.Length != OpcodeLookup.LookupFirst(ColorModel3.Rgb))
            {
                string message = ResourceStrings2.GetString(-922804153);
                int length = values.Length;
                throw new ArgumentException(message + length.ToString());
            }

            buffer.GetCurrent().__nf042e7498ab7458b50418887(ColorModel3.Rgb);
            buffer.GetCurrent().__n0dd35e475f24768cbf31f71b(new Color5(values[0], values[1], values[2]));
        }

        if (grayLevel != null)
        {
            // Gray is stored as equal components, e.g. level 128 gives (128, 128, 128), with the
            // model set to Gray.
            int level = GetNormalizedByte(grayLevel);
            buffer.GetCurrent().__nf042e7498ab7458b50418887(ColorModel3.Gray);
            buffer.GetCurrent().__n0dd35e475f24768cbf31f71b(new Color5(level, level, level));
        }

        if (patternSelectId != null)
        {
            // The entry must be an IndexedEntry; its index picks an item from the state's geometry
            // whose colour replaces the current one, leaving the model unchanged.
            int index = ((IndexedEntry)patternSelectId).GetIndex();
            Color5 color = state.GetGeometry().__nfeb50834c382a7208638559e(index).__n7df54840a9523ef7eda7deca();
            buffer.GetCurrent().__n0dd35e475f24768cbf31f71b(color);
            // The origin is applied only when the current model is already Pattern; other models
            // ignore it.
            if (patternOrigin != null)
            {
                int originX = ((ObjectTypeEntry)patternOrigin).GetFirstIndex();
                int originY = ((ObjectTypeEntry)patternOrigin).GetSecondIndex();
                if (buffer.GetCurrent().__nb0b8214e2c7ff2e4ac4ca21a() == ColorModel3.Pattern)
                {
                    buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().GetFillPattern().__nba27460259f928dd2c7f39b7(originX);
                    buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().GetFillPattern().__ne06480aee20732f263252a64(originY);
                }
            }
        }

        // The element must be an ObjectTypeEntry, its first and second indices giving X and Y.
        if (patternOrigin != null)
        {
            int originX = ((ObjectTypeEntry)patternOrigin).GetFirstIndex();
            int originY = ((ObjectTypeEntry)patternOrigin).GetSecondIndex();
            if (buffer.GetCurrent().__nb0b8214e2c7ff2e4ac4ca21a() == ColorModel3.Pattern)
            {
                buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().GetFillPattern().__nba27460259f928dd2c7f39b7(originX);
                buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().GetFillPattern().__ne06480aee20732f263252a64(originY);
            }
        }

        if (primaryArray != null)
        {
            int[] components = ToColorIndices(primaryArray);
            // The component count must match what OpcodeLookup gives for the current model; the
            // exception message carries both counts.
            if (components.Length != OpcodeLookup.LookupFirst(buffer.GetCurrent().__nb0b8214e2c7ff2e4ac4ca21a()))
            {
                string prefix = ResourceStrings2.GetString(-922804168);
                string actual = components.Length.ToString();
                string separator = ResourceStrings2.GetString(-923302606);
                int expected = OpcodeLookup.LookupFirst(buffer.GetCurrent().__nb0b8214e2c7ff2e4ac4ca21a());
                throw new ArgumentException(prefix + actual + separator + expected.ToString());
            }

            // With no colour yet, an empty Color5 is stored and its kind set to the current model
            // before components are written.
            if (buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8() == null)
            {
                buffer.GetCurrent().__n0dd35e475f24768cbf31f71b(new Color5());
                buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().SetKind(buffer.GetCurrent().__nb0b8214e2c7ff2e4ac4ca21a());
            }

            // Components fill the first, green and blue slots in order; e.g. if the lookup yields
            // 1 for the model, only the first is set.
            buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().__n3e6324a8d9a6cbed3dd31be9(components[0]);
            if (components.Length > 1)
            {
                buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().SetGreen(components[1]);
            }

            if (components.Length > 2)
            {
                buffer.GetCurrent().__n61ebc25cb677cdf9dcab52e8().SetBlue(components[2]);
            }
        }

        // Only presence matters; the element's content is not read.
        if (nullPen != null)
        {
            buffer.GetCurrent().__n0dd35e475f24768cbf31f71b(null);
        }
    }

    /// <summary>
    /// The name is derived from the same value WriteMarker writes as its final byte.
    /// </summary>
    public override string GetName()
    {
        return ToHexString(121);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // Gray is written before RGB, and the byte 121 follows all slots.
        WriteObject(grayLevel, writer);
        WriteObject(rgbColor, writer);
        WriteObject(patternSelectId, writer);
        WriteObject(patternOrigin, writer);
        WriteObject(newDestinationSize, writer);
        WriteObject(primaryArray, writer);
        WriteObject(primaryDepth, writer);
        WriteObject(nullPen, writer);
        writer.WriteByte(121);
    }

    /// <summary>
    /// Routes by payload; a repeated payload overwrites the earlier element, and a payload matching
    /// none of the eight is ignored.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.RGBColor)
        {
            rgbColor = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.GrayLevel)
        {
            grayLevel = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.PatternSelectID)
        {
            patternSelectId = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.PatternOrigin)
        {
            patternOrigin = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.NewDestinationSize)
        {
            newDestinationSize = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.PrimaryArray)
        {
            primaryArray = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.PrimaryDepth)
        {
            primaryDepth = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.NullPen)
        {
            nullPen = value;
        }
    }

    /// <summary>
    /// Plain slot accessors; setting a slot to null makes Accept skip it.
    /// </summary>
    public ElementHolder2 GetRgbColor()
    {
        return rgbColor;
    }

    public void SetRgbColor(ElementHolder2 value)
    {
        rgbColor = value;
    }

    public ElementHolder2 GetGrayLevel()
    {
        return grayLevel;
    }

    public void SetGrayLevel(ElementHolder2 value)
    {
        grayLevel = value;
    }

    public ElementHolder2 GetPatternSelectId()
    {
        return patternSelectId;
    }

    public void SetPatternSelectId(ElementHolder2 value)
    {
        patternSelectId = value;
    }

    public ElementHolder2 GetPatternOrigin()
    {
        return patternOrigin;
    }

    public void SetPatternOrigin(ElementHolder2 value)
    {
        patternOrigin = value;
    }

    public ElementHolder2 GetNewDestinationSize()
    {
        return newDestinationSize;
    }

    public void SetNewDestinationSize(ElementHolder2 value)
    {
        newDestinationSize = value;
    }

    public ElementHolder2 GetPrimaryArray()
    {
        return primaryArray;
    }

    public void SetPrimaryArray(ElementHolder2 value)
    {
        primaryArray = value;
    }

    public ElementHolder2 GetPrimaryDepth()
    {
        return primaryDepth;
    }

    public void SetPrimaryDepth(ElementHolder2 value)
    {
        primaryDepth = value;
    }

    public ElementHolder2 GetNullPen()
    {
        return nullPen;
    }

    public void SetNullPen(ElementHolder2 value)
    {
        nullPen = value;
    }
	#endregion
}
