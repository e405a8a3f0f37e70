/// <summary>
/// Matches reserved configs that pass HasAttributeValue for FrameNumber and AnimationDisplayTime.
/// When GifFrameNumber is missing or not an integer, the config matches outright. Otherwise the
/// frame must lie in the inclusive range FrameRangeStart..FrameRangeEnd, and a missing or
/// unparsable bound counts as unlimited. With start 2 and end 5, frames 2 and 5 match and frame 6
/// does not.
/// </summary>
internal sealed class RangeAttributeValidator : ReservedNameFilterBase
{
    public RangeAttributeValidator() : base("GifAnimationFrameControl")
    {
    }

    public override bool Matches(IScopedConfig value, string path)
    {
        if (!ReservedNameFilterBase.IsReserved(value))
            return false;

        if (!ReservedNameFilterBase.HasAttributeValue(value, "FrameNumber", "AnimationDisplayTime"))
            return false;

        if (!value.HasKey2("GifFrameNumber"))
            return true;

        if (!int.TryParse(value.GetValue("GifFrameNumber"),
            out var currentFramePosition))
            return true;

        var beginningFrameOfRange = value.HasKey2("FrameRangeStart")
                ? (int.TryParse(value.GetValue("FrameRangeStart"),
                    out var min) ? min : int.MinValue)
                : int.MinValue;

        var endFrameOfRange = value.HasKey2("FrameRangeEnd")
                ? (int.TryParse(value.GetValue("FrameRangeEnd"),
                    out var max) ? max : int.MaxValue)
                : int.MaxValue;

        return (beginningFrameOfRange <= currentFramePosition)
            && !(currentFramePosition > endFrameOfRange);
    }
}
