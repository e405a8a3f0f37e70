/*
 * Writes one attribute, named by the same string table entry as the element. Its value is the
 * constructor's string after TextNormalizer, and a null value throws ArgumentNullException.
 */
using System;
using ZenbeMex;

internal sealed class StringValueNode : ElementWriter
{
    private readonly string value;

    internal StringValueNode(string value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(1247094175));
        }
        // Normalizing once here means every write uses the stored result.
        this.value = StringValueNode.NormalizeValue(value);
    }

    internal override string GetElementName()
    {
        return StringTable.Get(1247094164);
    }

    internal override void WriteContent(AttributeWriter2 writer)
    {
        writer.WriteAttribute(StringTable.Get(1247094164), value);
    }

    internal static string NormalizeValue(string value)
    {
        return TextNormalizer.Normalize(value);
    }
}
