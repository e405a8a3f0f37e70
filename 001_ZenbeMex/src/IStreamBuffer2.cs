/// <summary>
/// Named byte stream set up for signing or not, fed bytes, read back, checked against a signature,
/// and reset.
/// </summary>
internal interface IStreamBuffer2
{
    string DisplayName();

    void Initialize(bool forSigning, ICipherParameters2 parameters);

    void Write(byte value);

    void Write(byte[] buffer, int offset, int count);

    int GetLength();

    byte[] ReadAll();

    bool Verify(byte[] signature);

    void Reset();
}
