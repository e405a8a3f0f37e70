/*
 * Combines two nodes under kind id 13, and GetName joins their names around a decoded separator. A
 * match needs the second node to accept the document and name. Then, walking the chain given by
 * repeated __n26a09812417bd81cddb07d70 calls, some NodeKind.Block node must be accepted by the
 * first node with a null name.
 */
using System.Runtime.CompilerServices;

internal sealed partial class NodeFilter : CompositeNode2
{
    [SpecialName]
    public override int GetKindId()
    {
        return 13;
    }

    [SpecialName]
    public override string GetName()
    {
        return GetFirstNode().GetName() + StringDecoder.DecodeString(312677313) + GetSecondNode().GetName();
    }

    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore document, string name)
    {
        if (!GetSecondNode().__n0f2baddbce88d6ea26cd440a(document, name))
            return false;
        for (BaseNode node = document.__n26a09812417bd81cddb07d70(); node is not null; node = node.__n26a09812417bd81cddb07d70())
        {
            if (node.__na97ec2dca934781ca0a53e05() == NodeKind.Block && GetFirstNode().__n0f2baddbce88d6ea26cd440a((IDocumentStore)(object)node, null))
                return true;
        }
        return false;
    }
}
