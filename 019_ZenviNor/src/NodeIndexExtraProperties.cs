/*
 * A glTF extras object holding a node index and a property path. WriteJson emits them as "node"
 * and "path" after the base fields. Validation accepts a null node, or an index that is valid in
 * the root's logical nodes. The index is copied from the node at construction and is not looked up
 * again when writing.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;

internal sealed class NodeIndexExtraProperties : ExtraProperties
{
    internal NodeIndexExtraProperties(Node node, PropertyPath p)
        : base(null)
    {
        this.nodeIndex = node.LogicalIndex;
        this.path = p;
    }

    internal override void WriteJson(ValueWriter5 context)
    {
        base.WriteJson(context);

        JsonSerializable.fvoo(context, "node", this.nodeIndex, null);
        JsonSerializable.fvoq<PropertyPath>(context, "path", this.path, null);
    }

    /// <summary>
    /// Contains the index of the node.
    /// </summary>
    internal int? GetNodeIndex() { return this.nodeIndex; }

    internal PropertyPath GetPath() { return this.path; }

    protected override void OnValidateReferences(ValidationContext validate)
    {
        base.OnValidateReferences(validate);
        validate
            .IsNullOrIndex("node", this.nodeIndex, validate.Root.LogicalNodes);
    }

    private int? nodeIndex;
    private PropertyPath path;
}
