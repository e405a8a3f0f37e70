/*
 * Holds image metadata in four plain fields, each reached through a get/set method pair. The
 * setters store values without checks, and no field depends on another. The label returns null
 * until SetLabel is called.
 */
using SelneNo;

/// <summary>
/// Holds image metadata.
/// </summary>
internal sealed class ImageMetadataHolder
{
    private StyleState2 source;

    private string label;

    private SizeF dimensions;

    private StreamSegment2 anchor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageMetadataHolder"/> class.
    /// </summary>
    public ImageMetadataHolder()
    {
    }

    public StyleState2 GetSource()
    {
        return source;
    }

    public void SetSource(StyleState2 value)
    {
        source = value;
    }

    public System.String GetLabel()
    {
        return label;
    }

    public void SetLabel(System.String value)
    {
        label = value;
    }

    public SizeF GetDimensions()
    {
        return dimensions;
    }

    public void SetDimensions(SizeF value)
    {
        dimensions = value;
    }

    public StreamSegment2 GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(StreamSegment2 value)
    {
        anchor = value;
    }
}
