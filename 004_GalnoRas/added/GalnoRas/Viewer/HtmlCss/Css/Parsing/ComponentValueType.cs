using System.ComponentModel;

namespace GalnoRas.Viewer.HtmlCss.Css.Parsing
{
    /// <summary>
    /// The three kinds of CSS component value; each member's DescriptionAttribute holds its readable name.
    /// </summary>
    internal enum ComponentValueType : byte
    {
        [Description("Preserved token")]
        PreservedToken,
        [Description("Simple block")]
        SimpleBlock,
        [Description("Function block")]
        FunctionBlock
    }
}
