/// <summary>
/// Texture map options, numbered from 0 in order, from Sharpness through TextureResolution.
/// </summary>
internal enum TextureOption
{
    Sharpness,
    BrightnessContrast,
    OriginOffset,
    Scale,
    Turbulence,
    Clamp,
    Imfchan,
    BlendU,
    BlendV,
    BumpMultiplier,
    Colorspace,
    Type,
    TextureResolution,
}
