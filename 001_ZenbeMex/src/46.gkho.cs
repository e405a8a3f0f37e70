/// <summary>
/// Loads from a ChunkMode or from a jagged three-level byte array.
/// </summary>
internal interface ILoader
{
    void Load(ChunkMode e);

    bool Load(byte[][][] brokenData);
}
