/// <summary>
/// Writes the parts of a QuantizerSettings that differ from fixed values through the WriterBase
/// entry methods when Initialize runs. Tables are written only when non-empty. The two doubles are
/// compared with 0.039625 and 0.06 using exact equality, so 0.0396250001 is written. The counts are
/// compared with 7, 1, −1 or 0 and widened to double or long, which picks the WriteEntry overload.
/// IsEnabled is written only when true. Each write passes the numeric key and the boolean exactly
/// as given here. The last entry writes the seed value whenever the style's name is non-null,
/// whatever the seed holds. Both objects come from the constructor, since Initialize takes no
/// arguments.
/// </summary>
internal sealed class MetadataWriter : WriterBase, IInitializable
{
    private QuantizerSettings settings;
    private FontStyle2 style;

    public MetadataWriter(FontStyle2 style, QuantizerSettings settings, ContextOptions options) : base(options)
    {
        this.settings = settings;
        this.style = style;
    }

    #region Public methods

    /// <summary>
    /// Writes the entries of the settings that differ from their defaults.
    /// </summary>
    public void Initialize()
    {
        QuantizerSettings MackerelClaw = settings;

        if (MackerelClaw.GetRedTable().Length != 0)
            WriteArrayEntry(MackerelClaw.GetRedTable(), 6, false);

        if (MackerelClaw.GetGreenTable().Length != 0)
            WriteArrayEntry(MackerelClaw.GetGreenTable(), 7, false);

        if (MackerelClaw.GetBlueTable().Length != 0)
            WriteArrayEntry(MackerelClaw.GetBlueTable(), 8, false);

        if (MackerelClaw.GetAlphaTable().Length != 0)
            WriteArrayEntry(MackerelClaw.GetAlphaTable(), 9, false);

        if (MackerelClaw.GetThreshold() != 0.039625)
            WriteEntry(MackerelClaw.GetThreshold(), 9, true);

        if (MackerelClaw.GetMaxDepth() != 7)
            WriteEntry((double)MackerelClaw.GetMaxDepth(), 10, true);

        if (MackerelClaw.GetMinDepth() != 1)
            WriteEntry((double)MackerelClaw.GetMinDepth(), 11, true);

        if (MackerelClaw.GetIterationCount() != -1)
            WriteEntry((long)MackerelClaw.GetIterationCount(), 10, false);

        if (MackerelClaw.GetPassCount() != -1)
            WriteEntry((long)MackerelClaw.GetPassCount(), 11, false);

        if (MackerelClaw.GetDepthTable().Length != 0)
            WriteArrayEntry(MackerelClaw.GetDepthTable(), 12, true);

        if (MackerelClaw.GetScaleTable().Length != 0)
            WriteArrayEntry(MackerelClaw.GetScaleTable(), 13, true);

        if (MackerelClaw.GetIsEnabled())
            WriteEntry(MackerelClaw.GetIsEnabled(), 14, true);

        if (MackerelClaw.GetSampleSize() != 0)
            WriteEntry((long)MackerelClaw.GetSampleSize(), 17, true);

        if (MackerelClaw.GetTolerance() != 0.06)
            WriteEntry(MackerelClaw.GetTolerance(), 18, true);

        if (MackerelClaw.GetWindowSize() != 0)
            WriteEntry((long)MackerelClaw.GetWindowSize(), 19, true);

        if (MackerelClaw.GetStartIndex() != 0)
            WriteEntry((long)MackerelClaw.GetStartIndex(), 20, false);

        if (MackerelClaw.GetEndIndex() != 0)
            WriteEntry((long)MackerelClaw.GetEndIndex(), 21, false);

        if (style.GetName() != null)
            WriteEntry(MackerelClaw.GetSeedValue(), 19, false);
    }
    #endregion
}
