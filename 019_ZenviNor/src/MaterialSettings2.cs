/*
 * Holds the options of one texture map in a material. Each option property is tagged with a
 * MetadataAttribute naming its TextureOption, which lets code that reads the attribute match
 * properties to options. The constructor sets the defaults, with the flag choosing the Imfchan
 * character. The map name, revision and label are plain untagged state kept through getter and
 * setter pairs.
 */
using ZenviNor.FileFormats.Obj.Mtl;
using System;

internal sealed class MaterialSettings2
{
    public string GetMapName() { return this.mapName; }
    public void SetMapName(string value) { this.mapName = value; }
    /// <summary>
    /// Starts empty. It is not tagged, so it is not treated as a texture option.
    /// </summary>
    private string mapName;

    /// <summary>
    /// The attribute ties this property to TextureOption.Sharpness. The other tagged properties
    /// follow the same pattern.
    /// </summary>
    [MetadataAttribute(TextureOption.Sharpness)]
    public double Sharpness { get { return sharpness; } set { sharpness = value; } }
    private double sharpness;

    [MetadataAttribute(TextureOption.BrightnessContrast)]
    public Obj2Values BrightnessContrast { get { return brightnessContrast; } set { brightnessContrast = value; } }
    /// <summary>
    /// A pair of values that the constructor sets to (0.0, 1.0).
    /// </summary>
    private Obj2Values brightnessContrast;

    [MetadataAttribute(TextureOption.OriginOffset)]
    public Obj3Values OriginOffset { get { return originOffset; } set { originOffset = value; } }
    private Obj3Values originOffset;

    [MetadataAttribute(TextureOption.Scale)]
    public Obj3Values Scale { get { return scale; } set { scale = value; } }
    /// <summary>
    /// Defaults to (1, 1, 1). OriginOffset and Turbulence use the parameterless Obj3Values instead.
    /// </summary>
    private Obj3Values scale;

    [MetadataAttribute(TextureOption.Turbulence)]
    public Obj3Values Turbulence { get { return turbulence; } set { turbulence = value; } }
    private Obj3Values turbulence;

    [MetadataAttribute(TextureOption.Clamp)]
    public bool Clamp { get { return clamp; } set { clamp = value; } }
    private bool clamp;

    [MetadataAttribute(TextureOption.Imfchan)]
    public char Imfchan { get { return imfchan; } set { imfchan = value; } }
    private char imfchan;

    [MetadataAttribute(TextureOption.BlendU)]
    public bool BlendU { get { return blendU; } set { blendU = value; } }
    private bool blendU;

    [MetadataAttribute(TextureOption.BlendV)]
    public bool BlendV { get { return blendV; } set { blendV = value; } }
    private bool blendV;

    [MetadataAttribute(TextureOption.BumpMultiplier)]
    public double BumpMultiplier { get { return bumpMultiplier; } set { bumpMultiplier = value; } }
    private double bumpMultiplier;

    [MetadataAttribute(TextureOption.Colorspace)]
    public string Colorspace { get { return colorspace; } set { colorspace = value; } }
    /// <summary>
    /// The constructor does not set this, so it stays null until assigned.
    /// </summary>
    private string colorspace;
    public MaterialSettings2(bool luminanceChannel)
    {
        SetMapName(String.Empty);
        // 'l' when the luminance flag is set, 'm' otherwise.
        Imfchan = luminanceChannel ? 'l' : 'm';
        BumpMultiplier = 1.0;
        Clamp = false;
        BlendU = true;
        BlendV = true;
        Sharpness = 1;
        BrightnessContrast = new Obj2Values(0.0, 1.0);
        OriginOffset = new Obj3Values();
        Scale = new Obj3Values(1, 1, 1);
        Turbulence = new Obj3Values();
    }
    public int GetRevision() { return this.revision; }
    public void SetRevision(int value) { this.revision = value; }
    /// <summary>
    /// Untagged and not set by the constructor, so it starts at 0. The label likewise starts null.
    /// </summary>
    private int revision;
    public string GetLabel() { return this.label; }
    public void SetLabel(string value) { this.label = value; }
    private string label;
}
