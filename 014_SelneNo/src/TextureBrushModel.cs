/*
 * Stores a texture fill as raw image bytes plus a color map, opacity and image-area offsets, with
 * Json.NET opt-in serialization of the marked private fields. The public constructor sets the
 * bytes, a new TransformMatrix and the wrap mode. The private parameterless constructor lets the
 * serializer create an instance and then fill the fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TextureBrushModel : TransformableBrush
{
    [JsonProperty]
    private ArgbColor[] colorMap;

    [JsonProperty]
    private byte[] imageBytes;

    /// <summary>
    /// Used by Json.NET when deserializing; the fields marked JsonProperty are set directly even
    /// though they are private.
    /// </summary>
    [JsonConstructor]
    private TextureBrushModel()
        : base(FillType.Texture)
    {
    }

    public TextureBrushModel(byte[] imageBytes, WrapMode wrapMode)
        : base(FillType.Texture)
    {
        this.SetImageBytes(imageBytes);
        this.SetTransform(new TransformMatrix());
        this.SetWrapMode(wrapMode);
    }

    public byte[] GetImageBytes()
    {
        return this.imageBytes;
    }

    /// <summary>
    /// Stores the array reference as given, so later changes the caller makes to that array show
    /// through here.
    /// </summary>
    public void SetImageBytes(byte[] value)
    {
        this.imageBytes = value;
    }

    public float GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(float opacity)
    {
        this.opacity = opacity;
    }

    public ArgbColor[] GetColorMap()
    {
        return this.colorMap;
    }

    public void SetColorMap(ArgbColor[] value)
    {
        this.colorMap = value;
    }

    public RectangleF GetImageAreaOffsets()
    {
        return this.imageAreaOffsets;
    }

    public void SetImageAreaOffsets(RectangleF imageAreaOffsets)
    {
        this.imageAreaOffsets = imageAreaOffsets;
    }

    /// <summary>
    /// Stays Single.MinValue until SetOpacity or a JSON value replaces it.
    /// </summary>
    [JsonProperty]
    private float opacity = Single.MinValue;

    [JsonProperty]
    private RectangleF imageAreaOffsets = RectangleF.Empty;
}
