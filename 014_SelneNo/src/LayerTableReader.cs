using System;

[Tag]
internal sealed class LayerTableReader : ChannelInfoBase
{
    /// <summary>
    /// Returns the record type identifier.
    /// </summary>
    /// <returns>The record type identifier.</returns>
    public int RecordType()
    {
        return 1069;
    }

    /// <summary>
    /// Reads the layer identifiers from the specified data.
    /// </summary>
    /// <param name="input">The resource data.</param>
    /// <returns>The layer list.</returns>
    public PsdResource ReadLayers(byte[] input)
    {
        LayerListRecord layerList = new LayerListRecord();
        if (input.Length < 2)
        {
            throw new ArgumentException("The layer list resource data is too short.", nameof(input));
        }

        layerList.Count = ByteOrderConverter.ReadInt16BigEndian(input, 0);
        if (layerList.Count < 0 || layerList.Count > (input.Length - 2) / 4)
        {
            throw new ArgumentException("The layer list resource data does not match its layer count.", nameof(input));
        }

        layerList.LayerIds = new int[(int)layerList.Count];
        for (int idCount = 0; idCount < layerList.Count; idCount++)
        {
            layerList.LayerIds[idCount] = ByteOrderConverter.ReadInt32BigEndian(input, (idCount * 4) + 2);
        }

        return layerList;
    }
}
