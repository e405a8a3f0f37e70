/// <summary>
/// Single-method contract that reports whether the object can currently be updated.
/// </summary>
internal interface IUpdatable
{
    bool CanUpdate();
}
