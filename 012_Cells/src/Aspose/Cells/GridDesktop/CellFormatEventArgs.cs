/*
 * Carries four ArrayList collections to handlers of cell formatting events: sources, styles, fonts
 * and font colors. The constructor keeps the lists exactly as it receives them, and each getter
 * returns that same list. As a result, a handler that changes list contents changes the lists the
 * caller built.
 */
namespace Aspose.Cells.GridDesktop;

using System;
using System.Diagnostics;
using System.Collections;

/// <summary>
/// <para>Event data for cell formatting events. </para>
/// </summary>
public class CellFormatEventArgs : EventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList sources;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList styles;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList fonts;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList fontColors;

    /// <summary>
    /// Nothing is copied or checked for null, so a null argument makes the matching property return
    /// null.
    /// </summary>
    internal CellFormatEventArgs(ArrayList sources, ArrayList style, ArrayList font, ArrayList fontcolor)
    {
        this.sources = sources;
        this.styles = style;
        this.fonts = font;
        this.fontColors = fontcolor;
    }

    public ArrayList Sources
    {
        get
        {
            return sources;
        }
    }

    public ArrayList Style
    {
        get
        {
            return styles;
        }
    }

    public ArrayList Font
    {
        get
        {
            return fonts;
        }
    }

    public ArrayList FontColor
    {
        get
        {
            return fontColors;
        }
    }
}
