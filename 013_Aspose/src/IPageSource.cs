/// <summary>
/// Block writer that can be initialized and told to skip a count.
/// </summary>
internal interface IPageSource : IBlockWriter
{
    void Initialize();
    void Skip(int count);
}
