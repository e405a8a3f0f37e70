/*
 * Holds one CDR text block in a form Json.NET can write and read back: an id, a size, a vertical
 * alignment and an ordered list of styled text parts.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

#nullable disable

/// <summary>
/// With OptIn, only members marked JsonProperty are serialized, so the private fields reach JSON
/// solely through their properties.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CdrTextBlock
{
    private int id;
    private PointD size;
    private int verticalAlign;
    private List<CdrStyleHolder> textParts;

    /// <summary>
    /// Both constructors run this one, so TextParts is never null after construction and
    /// AddTextPart can append at once.
    /// </summary>
    [JsonConstructor]
    public CdrTextBlock()
    {
        TextParts = new List<CdrStyleHolder>();
    }

    public CdrTextBlock(int id, PointD size, int verticalAlign) : this()
    {
        Id = id;
        Size = size;
        VerticalAlign = verticalAlign;
    }

    [JsonProperty]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    [JsonProperty]
    public PointD Size
    {
        get { return size; }
        set { size = value; }
    }

    [JsonProperty]
    public int VerticalAlign
    {
        get { return verticalAlign; }
        set { verticalAlign = value; }
    }

    [JsonProperty]
    public List<CdrStyleHolder> TextParts
    {
        get { return textParts; }
        private set { textParts = value; }
    }

    public void AddTextPart(CdrStyleHolder part)
    {
        TextParts.Add(part);
    }
}
