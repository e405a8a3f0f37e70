/// <summary>
/// Indicates how we should work.
/// </summary>
internal enum StorageMode
{
    /// <summary>
    /// Values are implicit from 0 to 3, so an unset field holds CreateInMemory.
    /// </summary>
    CreateInMemory,
    CreateOnDisk,
    LoadFromDisk,
    LoadInMemoryFromDisk
}
