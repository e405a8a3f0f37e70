/// <summary>
/// Reserves 128 bytes inline in the struct through a fixed buffer, which requires the unsafe
/// modifier.
/// </summary>
internal unsafe struct NativeBufferHolder
{
    private fixed byte buffer[128];
}
