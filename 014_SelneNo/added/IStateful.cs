/// <summary>
/// An object whose position can be saved and later restored, as its implementers do with SaveState and RestoreState.
/// </summary>
internal interface IStateful
{
    object SaveState();

    void RestoreState(object state);
}
