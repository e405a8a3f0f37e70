/// <summary>
/// Returns a ChunkEntry2 through a method named GetVersion.
/// </summary>
internal interface IEntityProvider
{
    ChunkEntry2 GetVersion();
}
