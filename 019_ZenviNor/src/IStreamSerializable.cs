/// <summary>
/// Clones itself and saves to a StreamContainer, handing back an image loader through an out
/// parameter.
/// </summary>
internal interface IStreamSerializable
{
    IStreamSerializable Clone();
    void Save(ZenviNor.StreamContainer p0, out IImageLoader p1);
}
