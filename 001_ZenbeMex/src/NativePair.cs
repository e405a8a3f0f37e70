/// <summary>
/// Holds two NativeRect values, Start and End, stored by value.
/// </summary>
internal struct NativePair
{
    public NativeRect Start;
    public NativeRect End;
}
