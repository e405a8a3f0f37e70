/// <summary>
/// Rendering intents run from 0 to 3, plus an Undefined value outside that range.
/// </summary>
internal enum RenderingIntent : int
{
    Perceptual = 0,
    RelativeColorimetric = 1,
    Saturation = 2,
    AbsoluteColorimetric = 3,
    Undefined = 0x3F3F3F3F,
}
