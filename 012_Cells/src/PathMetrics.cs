/*
 * Holds four text layout settings as plain getter and setter pairs, with no checks. Alignment and
 * line alignment start at the enum default, StringAlignment.Near. Trimming starts at its default
 * value, and the hotkey prefix starts at TextRotation.Hide.
 */
using System.Drawing;

internal sealed class PathMetrics
{
    private StringAlignment alignment;
    private StringAlignment lineAlignment;
    private Fill2 trimming;
    private TextRotation hotkeyPrefix = TextRotation.Hide;

    public PathMetrics()
    {
    }

    public StringAlignment Alignment()
    {
        return alignment;
    }

    public void SetAlignment(StringAlignment value)
    {
        alignment = value;
    }

    public StringAlignment LineAlignment()
    {
        return lineAlignment;
    }

    public void SetLineAlignment(StringAlignment value)
    {
        lineAlignment = value;
    }

    public Fill2 Trimming()
    {
        return trimming;
    }

    public void SetTrimming(Fill2 value)
    {
        trimming = value;
    }

    public TextRotation HotkeyPrefix()
    {
        return hotkeyPrefix;
    }

    public void SetHotkeyPrefix(TextRotation value)
    {
        hotkeyPrefix = value;
    }
}
