/// <summary>
/// Single-method contract that writes a Transform2 value.
/// </summary>
interface IBufferWriter
{
    void Write(Transform2 transform);
}
