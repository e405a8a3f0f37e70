/*
 * Describes a hatch fill as a style plus foreground and background colours, serialised to JSON
 * through its three private fields only (opt-in). The JSON constructor routes its values through
 * the setters, so deserialised data gets the same null checks on the colours as direct calls.
 */
using System.Drawing.Drawing2D;
using Newtonsoft.Json;
[JsonObject(MemberSerialization.OptIn)]
internal sealed class HatchPattern : BrushDescriptor
{
    [JsonProperty] private ArgbColor backgroundColor;

    [JsonProperty] private ArgbColor foregroundColor;

    [JsonProperty] private HatchStyle hatchStyle;

    [JsonConstructor]
    public HatchPattern(HatchStyle hatchStyle, ArgbColor foregroundColor, ArgbColor backgroundColor) : base(FillType.Hatch)
    {
        SetHatchStyle(hatchStyle);
        SetForegroundColor(foregroundColor);
        SetBackgroundColor(backgroundColor);
    }

    public HatchStyle GetHatchStyle()
    {
        return hatchStyle;
    }

    public void SetHatchStyle(HatchStyle value)
    {
        hatchStyle = value;
    }

    public ArgbColor GetForegroundColor()
    {
        return foregroundColor;
    }

    public void SetForegroundColor(ArgbColor value)
    {
        // Both colours reject null with ArgumentNullException; the hatch style is an enum value
        // and has no check.
        if (null == value)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312607627));
        }

        foregroundColor = value;
    }

    public ArgbColor GetBackgroundColor()
    {
        return backgroundColor;
    }

    public void SetBackgroundColor(ArgbColor value)
    {
        if (null == value)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312607646));
        }

        backgroundColor = value;
    }
}
