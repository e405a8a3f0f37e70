/*
 * Resolves a label by a fixed integer key: when the alias table holds the key, its value becomes
 * contentBlock.
 */
using System.Collections;

internal sealed class KeyedSlot : SerializableBlock
{
    private readonly int key;

    public KeyedSlot(int key) => this.key = key;

    internal override void WriteAttributes(IDictionary attributeAliases)
    {
        if (attributeAliases.Contains(key))
        {
            contentBlock = (PositionedLabel)attributeAliases[key];
        }
    }
}
