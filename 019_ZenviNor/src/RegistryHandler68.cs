/*
 * Turns a block read earlier into a concrete node chosen by its source key, for the six keys
 * handled here. ReadObject creates the matching empty node, carries over the block's count and
 * replaces the caller's block through the ref parameter.
 */
using System.IO;

internal sealed class RegistryHandler68 : RecordSerializer4
{
    public override bool ReadObject(ref ImageWrapper2 block, BinaryReader reader, DecoderTables3 tables)
    {
        HandlerKey key = block.GetSource();
        SerialNode node;
        switch (key)
        {
            case HandlerKey.BeginFigure:
                node = new BeginFigureOp();
                break;
            case HandlerKey.EndFigure:
                node = new EndFigureOp();
                break;
            case HandlerKey.Array:
                node = new ArrayNode2();
                break;
            case HandlerKey.Color:
                node = new ColorNode2();
                break;
            case HandlerKey.Binary:
                node = new BinaryNode();
                break;
            case HandlerKey.Map:
                node = new MapNode();
                break;
            default:
                // Any other key returns false and leaves the caller's block unchanged.
                return false;
        }
        node.SetCount(block.GetCount());
        // After this assignment the caller holds the new node in place of the original block.
        block = node;
        return true;
    }

    public override void Write(ImageWrapper2 block, BinaryWriter writer, ResourceHolder7 resources)
    {
    }
}
