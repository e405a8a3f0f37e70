/*
 * Collects up to ten print attribute holders and turns some of them into one attribute builder.
 * WriteValue routes each holder to a field by its payload command. A later holder of the same kind
 * replaces an earlier one, and a holder that matches none of the ten is dropped. AsList reads only
 * orientation, media source, media size, the custom size with its units, and media type.
 * WriteMarker writes back all ten holders in a fixed order followed by byte 67, the same code that
 * GetName renders through ToHexString.
 */
using System;
using System.Collections.Generic;

internal sealed class PrintAttributeSet : RecordBase4
{
    private ElementHolder2 orientation;
    private ElementHolder2 mediaSize;
    private ElementHolder2 customMediaSize;
    private ElementHolder2 customMediaSizeUnits;
    private ElementHolder2 mediaType;
    private ElementHolder2 mediaSource;
    private ElementHolder2 mediaDestination;
    private ElementHolder2 simplexPageMode;
    private ElementHolder2 duplexPageMode;
    private ElementHolder2 duplexPageSide;

    /// <summary>
    /// The returned list holds exactly one record, the builder, even when no attribute is set.
    /// </summary>
    public override System.Collections.Generic.IList<IBinaryRecord> AsList()
    {
        String name;
        List<IBinaryRecord> records = new List<IBinaryRecord>();
        AttributeBuilder builder = new AttributeBuilder();

        if (orientation != null)
        {
            int value = GetInt(orientation);
            // Orientation codes outside 0 to 3 are ignored, so 5, for example, never reaches the
            // builder.
            if (value >= 0 && value <= 3)
                builder.SetOrientation(value);
        }

        if (mediaSource != null)
        {
            int source = GetInt(mediaSource);
            builder.SetMediaSource(source);
        }

        Brush6 units;
        if (mediaSize != null)
        {
            // Media size holds either a name or a number. A PayloadBlock2 holder is read as a
            // string and passed as the media name; any other holder is read as an integer size.
            if (mediaSize is PayloadBlock2)
            {
                name = GetString(mediaSize);
                builder.SetMediaName(name);
            }
            else
            {
                int size = GetInt(mediaSize);
                builder.SetMediaSize(size);
            }
        }

        units = default(Brush6);
        if (customMediaSizeUnits != null)
        {
            int unitCode = GetInt(customMediaSizeUnits);
            // Custom dimensions are applied only when the unit code is 0, 1 or 2 and a custom size
            // is present. A unit code of 3 discards the custom size completely.
            if (unitCode >= 0 && unitCode <= 2)
            {
                units = (Brush6)unitCode;
                if (customMediaSize != null)
                {
                    // Index 0 of the pair is the width and index 1 the height, and each is
                    // converted from the chosen unit before it is set.
                    float[] customSize = GetFloatPair(customMediaSize);
                    builder.SetCustomWidth(LayoutMath.ConvertFromUnit(customSize[0], units));
                    builder.SetCustomHeight(LayoutMath.ConvertFromUnit(customSize[1], units));
                }
            }
        }

        // Media type calls SetMediaName after media size may already have done so, so the builder
        // receives the media type name last.
        if (mediaType != null)
        {
            name = GetString(mediaType);
            builder.SetMediaName(name);
        }

        records.Add(builder);
        return records;
    }
    public override void Accept(IDocumentState state)
    {
    }
    public override String GetName()
    {
        return ToHexString(67);
    }
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // This order defines the serialized layout, so reordering these calls changes what a
        // reader sees. Byte 67 is written last.
        WriteObject(orientation, writer);
        WriteObject(mediaSize, writer);
        WriteObject(customMediaSize, writer);
        WriteObject(customMediaSizeUnits, writer);
        WriteObject(mediaType, writer);
        WriteObject(mediaSource, writer);
        WriteObject(mediaDestination, writer);
        WriteObject(simplexPageMode, writer);
        WriteObject(duplexPageMode, writer);
        WriteObject(duplexPageSide, writer);
        writer.WriteByte(67);
    }
    protected internal override void WriteValue(ElementHolder2 attr)
    {
        // Each branch compares the payload with one command and stores the holder. The early
        // returns make the branches exclusive.
        if (attr.GetPayload() == PrintCommand.Orientation)
        {
            orientation = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.MediaSize)
        {
            mediaSize = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.CustomMediaSize)
        {
            customMediaSize = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.CustomMediaSizeUnits)
        {
            customMediaSizeUnits = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.MediaType)
        {
            mediaType = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.MediaSource)
        {
            mediaSource = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.MediaDestination)
        {
            mediaDestination = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.SimplexPageMode)
        {
            simplexPageMode = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.DuplexPageMode)
        {
            duplexPageMode = attr;
            return;
        }
        if (attr.GetPayload() == PrintCommand.DuplexPageSide)
        {
            duplexPageSide = attr;
            return;
        }
    }

    public ElementHolder2 GetOrientation()
    {
        return orientation;
    }
    /// <summary>
    /// The setters store the holder as given, without the payload check that WriteValue performs.
    /// </summary>
    public void SetOrientation(ElementHolder2 value)
    {
        orientation = value;
    }
    public ElementHolder2 GetMediaSize()
    {
        return mediaSize;
    }
    public void SetMediaSize(ElementHolder2 value)
    {
        mediaSize = value;
    }
    public ElementHolder2 GetCustomMediaSize()
    {
        return customMediaSize;
    }
    public void SetCustomMediaSize(ElementHolder2 value)
    {
        customMediaSize = value;
    }
    public ElementHolder2 GetCustomMediaSizeUnits()
    {
        return customMediaSizeUnits;
    }
    public void SetCustomMediaSizeUnits(ElementHolder2 value)
    {
        customMediaSizeUnits = value;
    }
    public ElementHolder2 GetMediaType()
    {
        return mediaType;
    }
    public void SetMediaType(ElementHolder2 value)
    {
        mediaType = value;
    }
    public ElementHolder2 GetMediaSource()
    {
        return mediaSource;
    }
    public void SetMediaSource(ElementHolder2 value)
    {
        mediaSource = value;
    }
    public ElementHolder2 GetMediaDestination()
    {
        return mediaDestination;
    }
    public void SetMediaDestination(ElementHolder2 value)
    {
        mediaDestination = value;
    }
    public ElementHolder2 GetSimplexPageMode()
    {
        return simplexPageMode;
    }
    public void SetSimplexPageMode(ElementHolder2 value)
    {
        simplexPageMode = value;
    }
    public ElementHolder2 GetDuplexPageMode()
    {
        return duplexPageMode;
    }
    public void SetDuplexPageMode(ElementHolder2 value)
    {
        duplexPageMode = value;
    }
    public ElementHolder2 GetDuplexPageSide()
    {
        return duplexPageSide;
    }
    public void SetDuplexPageSide(ElementHolder2 value)
    {
        duplexPageSide = value;
    }
}
