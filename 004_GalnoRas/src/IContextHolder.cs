/// <summary>
/// Exposes a random source context, hash input options and an untyped, settable state object.
/// </summary>
internal interface IContextHolder
{
    RandomSource2 GetContext();

    HashInput GetOptions();

    object GetState();

    void SetState(object state);
}
