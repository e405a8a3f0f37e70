/*
 * Pairs a source object with an integer index. Describe renders both as two lines of text, each
 * built from the same resource format string with its own label and a newline argument.
 */
using System;
using System.Text;

sealed class ReportItem : IOption
{
    nO source;
    Int32 index;
    public ReportItem(nO source, Int32 index) { this.Source = source; this.Index = index; }
    public nO Source { get { return source; } set { source = value; } }
    public Int32 Index { get { return index; } set { index = value; } }
    public override string Describe()
    {
        var sb = new StringBuilder();
        // Source.lPiFd() is called without a null check, so a null Source throws here.
        sb.AppendFormat(ResourceStrings.GetString(-1405818761), ResourceStrings.GetString(-1405819560), this.Source.lPiFd(), '\n');
        sb.AppendFormat(ResourceStrings.GetString(-1405818761), ResourceStrings.GetString(-1405819530), this.Index.ToString(), '\n');
        return sb.ToString();
    }
}
