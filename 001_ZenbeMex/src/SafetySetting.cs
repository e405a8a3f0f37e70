/*
 * Holds one category and threshold pair, copied through the accessors of another setting. ToString
 * renders it with TextBuilder as an opening text, the labelled category name, the labelled
 * threshold name and a closing text, each taken from the string table.
 */
using static StringTable;
internal sealed class SafetySetting
{
    private HarmCategory category;
    private HarmBlockThreshold threshold;
    /// <summary>
    /// other is read through its accessors, so a null argument throws NullReferenceException.
    /// </summary>
    internal SafetySetting(SafetySetting other)
    {
        SetCategory(other.Category());
        SetThreshold(other.Threshold());
    }
    /// <summary>
    /// A setting with an unlisted category or threshold makes ToString throw instead of returning
    /// text.
    /// </summary>
    public override string ToString()
    {
        TextBuilder builder = new TextBuilder();
        builder.akfq(cgza(1247173706));
        builder.akfq(cgza(1247169852), CategoryToString(Category()));
        builder.akfq(cgza(1247136645), ThresholdToString(Threshold()));
        builder.akfq(cgza(1247173665));
        return builder.ToString();
    }
    /// <summary>
    /// Maps each listed HarmCategory to its own string table entry; any other value throws
    /// ArgumentOutOfRangeException, with the value appended to the message.
    /// </summary>
    private static string CategoryToString(HarmCategory value)
    {
        switch (value)
        {
            case HarmCategory.Unspecified:
                return cgza(1247169719);
            case HarmCategory.Derogatory:
                return cgza(1247169655);
            case HarmCategory.Toxicity:
                return cgza(1247169585);
            case HarmCategory.Violence:
                return cgza(1247169564);
            case HarmCategory.Sexual:
                return cgza(1247167487);
            case HarmCategory.Medical:
                return cgza(1247167460);
            case HarmCategory.Dangerous:
                return cgza(1247167424);
            case HarmCategory.Harassment:
                return cgza(1247169616);
            case HarmCategory.HateSpeech:
                return cgza(1247169687);
            case HarmCategory.SexuallyExplicit:
                return cgza(1247167394);
            case HarmCategory.DangerousContent:
                return cgza(1247167364);
            case HarmCategory.CivicIntegrity:
                return cgza(1247167326);
            default:
                throw new System.ArgumentOutOfRangeException(cgza(1247167282) + value.ToString());
        }
    }
    /// <summary>
    /// Thresholds follow the same scheme; the error message reuses the table entry that ToString
    /// uses as the threshold label.
    /// </summary>
    private static string ThresholdToString(HarmBlockThreshold value)
    {
        switch (value)
        {
            case HarmBlockThreshold.Unspecified:
                return cgza(1247167271);
            case HarmBlockThreshold.BlockLowAndAbove:
                return cgza(1247167224);
            case HarmBlockThreshold.BlockMediumAndAbove:
                return cgza(1247167206);
            case HarmBlockThreshold.BlockOnlyHigh:
                return cgza(1247167169);
            case HarmBlockThreshold.BlockNone:
                return cgza(1247167147);
            case HarmBlockThreshold.Off:
                return cgza(1247167130);
            default:
                throw new System.ArgumentOutOfRangeException(cgza(1247136645) + value.ToString());
        }
    }
    internal HarmCategory Category()
    {
        return category;
    }
    internal void SetCategory(HarmCategory value)
    {
        category = value;
    }
    internal HarmBlockThreshold Threshold()
    {
        return threshold;
    }
    internal void SetThreshold(HarmBlockThreshold value)
    {
        threshold = value;
    }
}
