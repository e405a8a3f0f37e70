/*
 * Letter case choices for rendered tags: all lower, all upper, or first letter upper.
 */
namespace GalnoRas.Editor.HtmlCss.Serialization
{
    public enum TagRenderingCase
    {
        LowerCase, UpperCase, FirstLetterUpperCase
    }
}
