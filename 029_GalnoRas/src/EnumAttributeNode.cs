/*
 * Constructs a node of a given NodeKind; any value not declared in NodeKind, such as an arbitrary
 * cast integer, throws InvalidEnumArgumentException.
 */
using System.ComponentModel;

internal sealed partial class EnumAttributeNode : AttributedNodeBase, IResettable
{
    public EnumAttributeNode()
    {
    }

    public EnumAttributeNode(NodeKind kind)
    {
        if (!System.Enum.IsDefined(typeof(NodeKind), kind))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678465886), (int)kind, typeof(NodeKind));
        }

        this.kind = kind;
    }
}
