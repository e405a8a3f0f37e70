/// <summary>
/// Mutable value type that groups two int fields and has no behavior.
/// </summary>
internal struct IntPair
{
    public int FirstValue;
    public int SecondValue;
}
