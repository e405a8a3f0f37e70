/// <summary>
/// Contract with paired Apply and Remove methods, each taking a FrameBuffer.
/// </summary>
internal interface IAttributed
{
    [dly(true)]
    void Apply(FrameBuffer controller);

    [dly(true)]
    void Remove(FrameBuffer controller);
}
