/// <summary>
/// Receives laid-out content as a sequence of calls that each carry a font: text with its
/// ScriptKind, line, soft, page, column and paragraph breaks, tabs, spaces, separators, markers,
/// RTL marks and field starts, with IsSupported as a separate boolean query.
/// </summary>
internal interface ILayoutCallback {
    void WriteText(ZenbeMex.Font font, string text, ScriptKind script);
    void WriteLineBreak(ZenbeMex.Font font);
    void WriteSoftBreak(ZenbeMex.Font font);
    void WritePageBreak(ZenbeMex.Font font);
    void WriteColumnBreak(ZenbeMex.Font font);
    void WriteTab(ZenbeMex.Font font);
    void WriteNonBreakingSpace(ZenbeMex.Font font);
    void WriteSeparator(ZenbeMex.Font font);
    void WriteMarker(ZenbeMex.Font font);
    void WriteRightToLeftMark(ZenbeMex.Font font);
    void WriteParagraphBreak(ZenbeMex.Font font, bool isLast);
    bool IsSupported();
    void WriteFieldStart(ZenbeMex.Font font);
}
