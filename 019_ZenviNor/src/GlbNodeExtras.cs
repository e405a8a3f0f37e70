/*
 * Extra-properties block that owns a list of named scene nodes. The list is written as one JSON
 * array property and read back from that same property name, while every other property goes to
 * the base class.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB.IO;

internal sealed class GlbNodeExtras : ZenviNor.FileFormats.GLB.ExtraProperties
{
    private ChildCollection<GlbSceneNode, GlbNodeExtras> children;

    internal GlbNodeExtras(ZenviNor.FileFormats.GLB.GlbData data) : base(null)
    {
        children = new ChildCollection<GlbSceneNode, GlbNodeExtras>(this);
    }

    public IReadOnlyList<GlbSceneNode> GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Creates, names and appends a node, returning it so the caller can fill it in.
    /// </summary>
    public GlbSceneNode AddChild(string name)
    {
        GlbSceneNode node = new GlbSceneNode();
        node.SetName(name);
        children.Add(node);
        return node;
    }

    internal override void WriteProperties(ValueWriter5 writer)
    {
        // Base properties are written first, then the node array.
        base.WriteProperties(writer);
        JsonSerializable.WriteArray<GlbSceneNode>(writer, ResourceStrings2.GetString(-923354555), children, 1);
    }

    internal override void ReadProperty(string name, ref JsonReader reader)
    {
        if (name == ResourceStrings2.GetString(-923354555))
        {
            JsonSerializable.ReadArray<GlbSceneNode>(ref reader, children);
            return;
        }
        base.ReadProperty(name, ref reader);
    }
}
