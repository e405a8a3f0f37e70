/// <summary>
/// Reports whether a value is set, and reads a float at a long position.
/// </summary>
internal interface IFloatSource
{
    bool IsSet();

    float ReadValue(long position);
}
