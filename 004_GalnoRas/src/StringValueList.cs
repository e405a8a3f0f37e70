/*
 * Holds layer names that are added as attributes to every key of a block's source. It serializes
 * as a varint change-type tag followed by the string array.
 */
using System.IO;

internal sealed class StringValueList : AttributeChange
{
    private readonly string[] _layers;

    public StringValueList(string[] layers)
    {
        AttributeChange.ValidateAttributeNames(layers);
        _layers = layers;
    }

    /// <summary>
    /// This constructor skips the name validation that the public constructor runs.
    /// </summary>
    internal StringValueList(Stream layersStream)
    {
        _layers = BinarySerializer.ReadStrings(layersStream);
    }

    public string[] GetValues()
    {
        return _layers;
    }

    internal override ListOperation GetChangeType => ListOperation.AddToAll;

    public override void ApplyTo(TokenIndex block)
    {
        foreach (var pair in block.Source().byfl())
        {
            var key = pair.Key;
            // Every key gets every layer, so 3 keys and 2 layers make 6 AddAttributeIndex calls.
            for (int i = 0; i < _layers.Length; i++)
            {
                var layer = _layers[i];

                AttributeChange.AddAttributeIndex(block, key, layer);
            }
        }
    }

    internal override void WriteTo(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetChangeType, stream);
        BinarySerializer.Write(_layers, stream);
    }
}
