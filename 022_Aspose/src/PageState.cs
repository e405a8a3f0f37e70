/*
 * Holds page state: a string, an array of frame headers, two flags and two color-mode values that
 * start at -1.
 */
using System;

sealed class PageState : ByteProvider
{
    #region Fields

    private string m_strGetNoOpString;

    /// <summary>
    /// Array.Empty gives a zero-length array, so entries is not null before anything is assigned.
    /// </summary>
    private FrameHeader[] m_entries = Array.Empty<FrameHeader>();

    private bool m_firstFlag;

    private bool m_secondFlag;

    private int m_colorModeL = -1;

    private int m_colorModeH = -1;

    #endregion Fields

    public PageState()
    {
    }
}
