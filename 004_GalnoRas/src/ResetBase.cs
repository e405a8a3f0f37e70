/// <summary>
/// Abstract base requiring derived classes to implement a protected reset hook.
/// </summary>
internal abstract class ResetBase
{
    protected abstract void OnReset();
}
