/// <summary>
/// Where drawing output goes.
/// </summary>
internal enum StorageMode
{
    Direct,
    Memory,
    Recording,
}
