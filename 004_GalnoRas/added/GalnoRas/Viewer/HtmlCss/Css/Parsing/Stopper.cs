using System.ComponentModel;

namespace GalnoRas.Viewer.HtmlCss.Css.Parsing
{
    /// <summary>
    /// What stops the parsing of a component value list; None is the default when no stopping condition applies.
    /// </summary>
    internal enum Stopper : byte
    {
        [Description("None")]
        None,
        [Description("EOF")]
        Eof,
        [Description("Semicolon-token (';')")]
        Semicolon,
        [Description("!important flag")]
        Important
    }
}
