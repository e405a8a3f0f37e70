/// <summary>
/// Reports a long position and can rewind it.
/// </summary>
[StringValue]
interface IPositionable2
{
    long GetPosition();
    void Rewind();
}
