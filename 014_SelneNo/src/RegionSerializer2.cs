using System.IO;

internal sealed class RegionSerializer2 : RegionSerializerBase, ISerializer
{
    public RegionSerializer2()
    {

    }

    /// <inheritdoc/>
    public object Deserialize(BinaryReader reader)
    {
        // Reads the data as an SelneNo.Region.
        return apia(reader, typeof(SelneNo.Region));
    }
}
