/// <summary>
/// Buffer processor extension with a parameterless Process call and a setter for the current pass
/// number.
/// </summary>
internal interface IPostProcessor : SelneNo.IAdvancedBufferProcessor, SelneNo.IBufferProcessor
{
    void Process();
    void SetPass(int pass);
}
