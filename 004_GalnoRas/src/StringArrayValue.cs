using System;
using System.Collections.Generic;

/// <summary>
/// Change that removes the given attribute names from all entries
/// </summary>
internal sealed class StringArrayValue : AttributeChange
{
    private readonly string[] _values;
    /// <summary>
    /// StringArrayValue Constructor
    /// </summary>
    /// <param name="values">Attribute names</param>
    public StringArrayValue(string[] values)
    {
        // Names are checked only here. The stream constructor takes whatever names were written by
        // WriteTo.
        AttributeChange.ValidateAttributeNames(values);
        _values = values;
    }

    /// <summary>
    /// StringArrayValue Constructor
    /// </summary>
    /// <param name="stream">Stream with the attribute names</param>
    internal StringArrayValue(System.IO.Stream stream)
    {
        _values = BinarySerializer.ReadStrings(stream);
    }

    /// <summary>
    /// Gets the attribute names.
    /// </summary>
    /// <returns>The attribute names.</returns>
    public string[] GetValues()
    {
        return this._values;
    }

    internal override ListOperation GetChangeType()
    {
        return ListOperation.RemoveFromAll;
    }

    /// <summary>
    /// Removes the attribute names from every entry of the index.
    /// </summary>
    /// <param name="index">Index object.</param>
    public override void ApplyTo(TokenIndex index)
    {
        // Every entry of the source index is visited and each name is removed from it. An empty
        // name list leaves the index untouched.
        foreach (KeyValuePair<int, string> keyValuePair in index.Source().GetEntries())
        {
            int key = keyValuePair.Key;
            for (int i = 0; i < _values.Length; i++)
            {
                string value = _values[i];
                AttributeChange.RemoveAttributeIndex(index, key, value);
            }
        }
    }

    /// <summary>
    /// Save the change.
    /// </summary>
    /// <param name="stream">Stream object.</param>
    internal override void WriteTo(System.IO.Stream stream)
    {
        // The type tag goes first. The stream constructor reads only the names, so whoever reads
        // the stream must consume this tag before constructing.
        BinarySerializer.WriteVarInt((int)GetChangeType(), stream);
        BinarySerializer.Write(_values, stream);
    }
}
