/*
 * Holds text line metrics with justification, leading, ascent, descent and bounds. The single-line
 * constructor wraps its argument in a one-element array and delegates to the array constructor.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed partial class LeadingLayout
{
	public LeadingLayout(TextLayoutMetrics line, bool isright) : this(new TextLayoutMetrics[] { line }, isright)
    {
    }
    public LeadingLayout(TextLayoutMetrics[] lines, bool isright)
    {
        // The fresh list must be set before AddRange, because yrb() reads it back; a null lines
        // array makes AddRange throw.
        yrb(new List<TextLayoutMetrics>());
        yrb().AddRange(lines);
        yrb(isright);
    }
	
    private List<TextLayoutMetrics> lines; 
    private bool isRightJustified;
    private float leading;
    private LeadingType leadingType;
    private float ascent;
    private float descent;
    private RectangleF bounds;
    private RectangleF layoutBounds;
}
