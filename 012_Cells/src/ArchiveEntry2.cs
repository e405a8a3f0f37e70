/*
 * Keeps one text value in the inherited bwun field and returns it unchanged from GetText, Caption,
 * GetTitle and GetNote, so SetText changes all four at once; WriteTo passes it to the markup
 * writer.
 */
using System.Diagnostics;

internal sealed class ArchiveEntry2 : Node2
{
    #region Cell Value

    /// <summary>
    /// 文字
    /// </summary>
    public override string GetText()
    {
        return bwun;
    }

    public override void SetText(string value)
    {
        bwun = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override string Caption
    {
        get
        {
            return bwun;
        }
    }


    /// <summary>
    /// 获取文本值。
    /// </summary>
    public override string GetTitle()
    {
        return bwun;
    }

    /// <summary>
    /// 获取文本值。
    /// </summary>
    public override string GetNote()
    {
        return bwun;
    }

    #endregion

    public override void WriteTo(MarkupWriter oHandler)
    {
        // A null text is written as an empty string.
        oHandler.thg(bwul, bwum, null, bwun ?? string.Empty);
    }
}
