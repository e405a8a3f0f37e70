/// <summary>
/// Only declares a delegate type that takes an int and a byte and returns an int.
/// </summary>
internal sealed class IntByteFunctionHolder
{
    internal delegate int IntByteFunction(int value, byte data);
}
