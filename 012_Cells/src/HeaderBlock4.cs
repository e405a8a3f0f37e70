/// <summary>
/// Transforms byte arrays, array ranges and single long values.
/// </summary>
internal interface HeaderBlock4
{
    void Transform(byte[] data);
    void ProcessLong(long value);
    void ProcessAll(byte[] data);
    void TransformRange(byte[] data, int offset, int length);
}
