/// <summary>
/// Gives each derived instance its own XmpPacketReader2, exposed to subclasses as Store.
/// </summary>
internal class StoreBase
{
    protected readonly IInstructionParser Store;

    public StoreBase()
    {
        Store = new XmpPacketReader2();
    }
}
