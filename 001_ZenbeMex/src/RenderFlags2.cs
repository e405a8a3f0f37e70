/// <summary>
/// RenderMask48 equals RenderBit16 | RenderBit32, and RenderBit512Alt is an alias of RenderBit512.
/// </summary>
internal enum RenderFlags2
{
    RenderBit1 = 1,
    RenderBit16 = 16,
    RenderBit32 = 32,
    RenderMask48 = 48,
    RenderBit256 = 256,
    RenderBit512 = 512,
    RenderBit512Alt = 512,
    RenderBit1024 = 1024,
    RenderBit4096 = 4096,
    RenderBit8192 = 8192,
}
