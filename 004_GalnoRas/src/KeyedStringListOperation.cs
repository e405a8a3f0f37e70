/*
 * Records an attribute change that adds a list of values under one key, built either from
 * validated arguments or read back from a binary stream. ApplyTo looks the key up in the index's
 * source and adds each value at the position it finds. WriteTo writes the change type, then the
 * key, then the values.
 */
using System.IO;

internal sealed class KeyedStringListOperation : AttributeChange
{
    private readonly string key;
    private readonly string[] values;

    public KeyedStringListOperation(string key, string[] values)
    {
        AttributeChange.ValidatePath(key);
        AttributeChange.ValidateAttributeNames(values);
        this.key = key;
        this.values = values;
    }

    internal KeyedStringListOperation(Stream stream)
    {
        key = BinarySerializer.ReadString(stream);
        // WriteTo puts a change-type varint before the key, and that varint is not read here, so
        // the stream must already be past it.
        values = BinarySerializer.ReadStrings(stream);
    }

    public string GetKey()
    {
        return key;
    }

    public string[] GetValues()
    {
        return values;
    }

    internal override ListOperation GetChangeType()
    {
        return ListOperation.Add;
    }

    public override void ApplyTo(TokenIndex index)
    {
        // A key that is missing from the indices makes ApplyTo do nothing rather than throw.
        if (index.Source().GetIndices().ContainsKey(key))
        {
            int position = index.Source().GetIndices()[key];
            foreach (string value in values)
            {
                AttributeChange.AddAttributeIndex(index, position, value);
            }
        }
    }

    internal override void WriteTo(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetChangeType(), stream);
        BinarySerializer.Write(key, stream);
        BinarySerializer.Write(values, stream);
    }
}
