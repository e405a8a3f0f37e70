/*
 * Holds an SVG document: a root node tree plus document-level id, class, style, transform and
 * metadata. Only the members marked JsonProperty (root node, node count, transform and metadata)
 * are serialized; id, class and style are not and start empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgElement3
{
    /// <summary>
    /// The root is created with a fixed name and no attributes.
    /// </summary>
    [JsonProperty] private SvgElement2 rootNode = new SvgElement2(StringDecoder.DecodeString(312700297), (Dictionary<string, string>)null, null); 
    private int svgNodesCount;

    [JsonConstructor]
    public SvgElement3()
    {
        SvgNodesCount = 0;
    }

    public SvgElement2 GetRootNode()
    {
        return rootNode;
    }

    [JsonProperty]
    public int SvgNodesCount
    {
        get 
        {
            return svgNodesCount;
        }

        set 
        {
            svgNodesCount = value;
        }
    }

    /// <summary>
    /// Static: every document reports CanvasInfo.DefaultSize rather than a size of its own.
    /// </summary>
    public static float GetCanvasHeight()
    {
        return CanvasInfo.DefaultSize.Height;
    }

    public static float GetCanvasWidth()
    {
        return CanvasInfo.DefaultSize.Width;
    }

    private string id = string.Empty;
    public string GetId() 
    {
        return id;
    }

    public void SetId(string value) 
    {
        id = value;
    }

    private string className = string.Empty;
    public string GetClass() 
    {
        return className;
    }

    public void SetClass(string value) 
    {
        className = value;
    }

    private string style = string.Empty;
    public string GetStyle() 
    {
        return style;
    }

    public void SetStyle(string value) 
    {
        style = value;
    }

    private TransformMatrix transform;
    [JsonProperty]
    public TransformMatrix Transform 
    {
        get 
        {
            return transform;
        }

        set 
        {
            transform = value;
        }
    }

    private string metadataInnerXml;

    [JsonProperty]
    public string MetadataInnerXml
    {
        get 
        {
            return metadataInnerXml;
        }

        set 
        {
            metadataInnerXml = value;
        }
    }

    public RectangleSizeCalculator GetPaintServer()
    {
        // Looks for a descendant by a fixed element name and falls back to the root when none is
        // found.
        SvgElement2 node = GetRootNode().FindDescendantBySvgName(StringDecoder.DecodeString(312507625));
        if (node == null)
            node = GetRootNode();

        return node.ComputeLayoutResult();
    }

    /// <summary>
    /// Transform and root node are cloned so edits to the copy stay separate; a null transform
    /// stays null, and strings are shared since they are immutable.
    /// </summary>
    public SvgElement3 Duplicate()
    {
        var clone = new SvgElement3();
        clone.SetClass(GetClass());
        clone.SetStyle(GetStyle());
        clone.SetId(GetId());
        clone.SvgNodesCount = SvgNodesCount;
        clone.Transform = this.Transform?.Clone();
        clone.rootNode = (SvgElement2) this.GetRootNode().Clone();
        clone.MetadataInnerXml = this.MetadataInnerXml;
        return clone;
    }
}
