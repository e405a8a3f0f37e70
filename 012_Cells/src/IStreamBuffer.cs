/// <summary>
/// Contract over text and bytes. It gets text, sets it from a bool and an IEquatable, reports
/// length and seeks. Its many Write and Read overloads either return a byte array or copy into a
/// caller's output buffer at an offset and return an int, and a Flush completes it.
/// </summary>
internal interface IStreamBuffer
{
    string GetText();

    void SetText(bool fArrays, IEquatable encoding);

    int GetLength();

    int Write(int value);

    int Seek(int index);

    byte[] Write(byte value);

    int Write(byte value, byte[] buffer, int offset);

    byte[] Write(byte[] buffer);

    byte[] Write(byte[] buffer, int offset, int count);

    int Write(byte[] buffer, byte[] output, int offset);

    int Write(byte[] buffer, int offset, int count, byte[] output, int outOffset);

    byte[] GetBuffer();

    byte[] Read(byte[] buffer);

    byte[] Read(byte[] buffer, int offset, int count);

    int Write(byte[] keysalt, int offset);

    int Read(byte[] keysalt, byte[] verifyingSalt, int checkKey);

    int Read(byte[] buffer, int offset, int count, byte[] output, int outOffset);

    void Flush();
}
