/*
 * Wraps a graphics path as a region action of kind CreateFromPath, serialized to JSON through its
 * opted-in path field. Two actions are equal when they are the same reference or when their paths
 * are equal by object.Equals, which includes both being null.
 */
using System;
using Newtonsoft.Json;
using SelneNo;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class GraphicsPathAction : PdfAction
{
    [JsonProperty]
    private GraphicsPath path;

    public GraphicsPathAction(GraphicsPath p)
    {
        path = p;
    }

    public override object ActionData => path;

    public override RegionOperation ActionType => RegionOperation.CreateFromPath;

    public override bool Equals(object o)
    {
        if (this == o)
        {
            return true;
        }

        var that = o as GraphicsPathAction;
        if (that != null)
        {
            return this.Equals(that);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // A null path hashes to 0, which agrees with Equals treating two null-path actions as
        // equal.
        if (path == null)
        {
            return 0;
        }

        return path.GetHashCode();
    }

    private bool Equals(GraphicsPathAction that)
    {
        return object.Equals(path, that.path);
    }
}
