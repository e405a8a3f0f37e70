/*
 * Collects fill-related print commands into slots and applies them to the current drawing state.
 * WriteValue routes each incoming holder to the field for its command, and a later holder of the
 * same command replaces the earlier one. Accept applies them in a fixed order: RGB, gray, pattern
 * select with origin, primary array, then null brush. Later steps win, so a gray level overrides
 * an RGB color and a null brush clears any color set before it. WriteMarker writes the held
 * objects in its own order, gray before RGB, and ends with byte 99. GetName derives from the same
 * value.
 */
using System;

internal sealed class PatternFillRecord : RecordBase4
{
    private ElementHolder2 rgbColor;

    private ElementHolder2 grayLevel;

    private ElementHolder2 patternSelectId;

    private ElementHolder2 patternOrigin;

    private ElementHolder2 newDestinationSize;

    private ElementHolder2 primaryArray;

    private ElementHolder2 primaryDepth;

    private ElementHolder2 nullBrush;

    public override void Accept(IDocumentState a)
    {
        var buffer = (IRecordBuffer)(object)a;

        if (this.rgbColor != null)
        {
            // The RGB holder must give exactly as many indices as OpcodeLookup reports for the RGB
            // model; otherwise an ArgumentException carrying the actual length is thrown.
            var rgbIndices = RecordBase4.ToColorIndices(this.rgbColor);

            if (rgbIndices.Length != OpcodeLookup.LookupFirst(ColorModel3.Rgb))
            {
                throw new System.ArgumentException(ResourceStrings2.GetString(-922804153) + rgbIndices.Length);
            }

            buffer.GetCurrent().SetColorModel(ColorModel3.Rgb);
            buffer.GetCurrent().SetColor(new Color5(rgbIndices[0], rgbIndices[1], rgbIndices[2]));
        }

        if (this.grayLevel != null)
        {
            // Gray sets all three components to the same normalized byte and switches the model to
            // Gray.
            var gray = RecordBase4.GetNormalizedByte(this.grayLevel);

            buffer.GetCurrent().SetColorModel(ColorModel3.Gray);
            buffer.GetCurrent().SetColor(new Color5(gray, gray, gray));
        }

        if (this.patternSelectId != null)
        {
            // The color from the geometry's pattern table at the selected index replaces the
            // current color, but the color model is left as it was.
            var patternIndex = ((IndexedEntry)(object)this.patternSelectId).GetIndex();

            var patternColor = buffer.GetGeometry().GetPattern(patternIndex).GetPatternColor();

            buffer.GetCurrent().SetColor(patternColor);

            // The origin is applied only when this record also selects a pattern and the current
            // model is already Pattern; otherwise it is ignored.
            if (this.patternOrigin != null)
            {
                var originX = ((ObjectTypeEntry)(object)this.patternOrigin).GetFirstIndex();

                var originY = ((ObjectTypeEntry)(object)this.patternOrigin).GetSecondIndex();

                if (buffer.GetCurrent().GetColorModel() == ColorModel3.Pattern)
                {
                    buffer.GetCurrent().GetColor().GetFillPattern().SetOriginX(originX);
                    buffer.GetCurrent().GetColor().GetFillPattern().SetOriginY(originY);
                }
            }
        }

        if (this.primaryArray != null)
        {
            var components = RecordBase4.ToColorIndices(this.primaryArray);

            // The count is checked against the current model, which RGB or gray may have just set
            // earlier in this same call.
            if (components.Length != OpcodeLookup.LookupFirst(buffer.GetCurrent().GetColorModel()))
            {
                throw new System.ArgumentException(ResourceStrings2.GetString(-922804168) + components.Length + ResourceStrings2.GetString(-923302606) + OpcodeLookup.LookupFirst(buffer.GetCurrent().GetColorModel()));
            }

            // With no color yet, a fresh Color5 is created and tagged with the current model so
            // the component setters below have a target.
            if (buffer.GetCurrent().GetColor() == null)
            {
                buffer.GetCurrent().SetColor(new Color5());
                buffer.GetCurrent().GetColor().SetKind(buffer.GetCurrent().GetColorModel());
            }

            // Components fill red, green and blue in order; a one-component array sets only red
            // and leaves the other two as they were.
            buffer.GetCurrent().GetColor().SetRed(components[0]);

            if (components.Length > 1)
            {
                buffer.GetCurrent().GetColor().SetGreen(components[1]);
            }

            if (components.Length > 2)
            {
                buffer.GetCurrent().GetColor().SetBlue(components[2]);
            }
        }

        // Null brush is handled last, so it clears any color set above in the same call.
        if (this.nullBrush != null)
        {
            buffer.GetCurrent().SetColor(null);
        }
    }

    public override string GetName() => RecordBase4.ToHexString(99);

    public override void WriteMarker(ExtendedBinaryWriter a)
    {
        // Unset slots are passed as null; the write order differs from the field order, with gray
        // before RGB.
        RecordBase4.WriteObject(this.grayLevel, a);

        RecordBase4.WriteObject(this.rgbColor, a);

        RecordBase4.WriteObject(this.patternSelectId, a);

        RecordBase4.WriteObject(this.patternOrigin, a);

        RecordBase4.WriteObject(this.newDestinationSize, a);

        RecordBase4.WriteObject(this.primaryArray, a);

        RecordBase4.WriteObject(this.primaryDepth, a);

        RecordBase4.WriteObject(this.nullBrush, a);

        // The trailing byte 99 is the record's marker, the same value GetName turns into a hex
        // string.
        a.WriteByte(99);
    }

    protected internal override void WriteValue(ElementHolder2 a)
    {
        // Holders with any other command are ignored.
        if (a.GetPayload() == PrintCommand.RGBColor)
        {
            this.rgbColor = a;
        }
        else if (a.GetPayload() == PrintCommand.GrayLevel)
        {
            this.grayLevel = a;
        }
        else if (a.GetPayload() == PrintCommand.PatternSelectID)
        {
            this.patternSelectId = a;
        }
        else if (a.GetPayload() == PrintCommand.PatternOrigin)
        {
            this.patternOrigin = a;
        }
        else if (a.GetPayload() == PrintCommand.NewDestinationSize)
        {
            this.newDestinationSize = a;
        }
        else if (a.GetPayload() == PrintCommand.PrimaryArray)
        {
            this.primaryArray = a;
        }
        else if (a.GetPayload() == PrintCommand.PrimaryDepth)
        {
            this.primaryDepth = a;
        }
        else if (a.GetPayload() == PrintCommand.NullBrush)
        {
            this.nullBrush = a;
        }
    }

    public ElementHolder2 GetRgbColor() => this.rgbColor;

    public void SetRgbColor(ElementHolder2 a) => this.rgbColor = a;

    public ElementHolder2 GetGrayLevel() => this.grayLevel;

    public void SetGrayLevel(ElementHolder2 a) => this.grayLevel = a;

    public ElementHolder2 GetPatternSelectId() => this.patternSelectId;

    public void SetPatternSelectId(ElementHolder2 a) => this.patternSelectId = a;

    public ElementHolder2 GetPatternOrigin() => this.patternOrigin;

    public void SetPatternOrigin(ElementHolder2 a) => this.patternOrigin = a;

    public ElementHolder2 GetNewDestinationSize() => this.newDestinationSize;

    public void SetNewDestinationSize(ElementHolder2 a) => this.newDestinationSize = a;

    public ElementHolder2 GetPrimaryArray() => this.primaryArray;

    public void SetPrimaryArray(ElementHolder2 a) => this.primaryArray = a;

    public ElementHolder2 GetPrimaryDepth() => this.primaryDepth;

    public void SetPrimaryDepth(ElementHolder2 a) => this.primaryDepth = a;

    public ElementHolder2 GetNullBrush() => this.nullBrush;

    public void SetNullBrush(ElementHolder2 a) => this.nullBrush = a;
}
