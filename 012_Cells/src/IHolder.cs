/// <summary>
/// Contract that returns an untyped value and an IStreamHolder item.
/// </summary>
internal interface IHolder
{
    object GetValue();

    IStreamHolder GetItem();
}
