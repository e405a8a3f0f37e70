/// <summary>
/// Comparison style with a settable IFontFormat, a Clone method and an equality override.
/// </summary>
internal interface IStyledText : ComparisonStyle2
{
    IFontFormat StyleText { get; set; }
    
    IStyledText Clone();
    
    bool Equals(object p0);
}
