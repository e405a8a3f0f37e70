/*
 * Abstract base whose Apply writes a fixed prefix and the label's position when contentBlock is
 * set, and nothing otherwise; subclasses fill attribute dictionaries.
 */
using System.Collections;

internal abstract class SerializableBlock : JumpAction
{
    protected PositionedLabel contentBlock;

    protected SerializableBlock()
    {
    }

    public override void Apply(PostScriptWriter writer)
    {
        if (this.contentBlock != null)
        {
            writer.Write(StringTable.GetString(1522542217));
            this.contentBlock.WritePosition(writer);
        }
    }

    internal abstract void WriteAttributes(IDictionary hashtable);
}
