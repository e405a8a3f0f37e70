/*
 * Writes toggle-style format markers for a LineBuffer. The format counts as on when property 60 is
 * toggled on in the store. Unless suppressed, the opening and closing markers are the current
 * marker string; when suppressed, fixed alternatives are used.
 */
using System.Diagnostics;

internal sealed class ToggleFormatMarker : FormatMarkerWriter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string marker = StringTable2.Lookup(-2076249392);

    /// <summary>
    /// A null property store leaves the marker inactive.
    /// </summary>
    internal ToggleFormatMarker(LineBuffer buffer, IPropertyStore properties) : base(buffer) { isActive = properties != null && ParagraphStyleResolver.IsToggleOn(properties, 60); }

    internal override bool TryAdjustMarker()
    {
        // Switches the marker only for left flanking when not suppressed. UpdateMarker is called
        // only when the value actually changes, so repeated calls still return true without
        // updating again.
        if (GetFlanking() != FlankingKind.Left || isSuppressed) { return false; }

        if (marker != StringTable2.Lookup(-2076248438))
        {
            marker = StringTable2.Lookup(-2076248438);
            UpdateMarker(marker);
        }
        return true;
    }

    protected override bool IsFormatOn(IPropertyStore properties) { return properties != null && ParagraphStyleResolver.IsToggleOn(properties, 60); }
    protected override string GetOpeningMarker() { return !isSuppressed ? marker : StringTable2.Lookup(-2076248447); }
    protected override string GetClosingMarker() { return !isSuppressed ? marker : StringTable2.Lookup(-2076248385); }
}
