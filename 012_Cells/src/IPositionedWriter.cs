/// <summary>
/// IDisposeHook extension with position and length getters and two Write overloads over byte
/// ranges.
/// </summary>
internal interface IPositionedWriter : IDisposeHook
{
    int GetPosition();

    int GetLength();

    int Write(byte[] buffer, int offset, int count, int nRetPos);

    void Write(byte[] buffer, int offset, int count);
}
