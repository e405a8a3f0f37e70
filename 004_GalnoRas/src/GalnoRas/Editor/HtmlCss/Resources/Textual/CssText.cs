namespace GalnoRas.Editor.HtmlCss.Resources.Textual
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// CSS-dependent HTML resource resource implementation
    /// </summary>
    [ComVisible(false)]
    public sealed class CssText : TextResourceBase
    {
        // type is constant, moreover - there's not performance reasons to return always new object with same value
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly TextType _type = TextType.Css;

        /// <summary>
        /// Always the same cached TextType.Css instance. The base class takes the file extension
        /// from it.
        /// </summary>
        public override TextType Type { get { return _type; } }
    }
}
