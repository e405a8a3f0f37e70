/*
 * A settable group of search settings: an expression, an area rectangle and two flags, with no
 * defaults or validation of its own.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TextAreaSearchOptions
    {
        public string Expression { get; set; }

        public Rectangle Rectangle { get; set; }

        public bool IgnoreFormatting { get; set; }

        public bool UniteSegments { get; set; }
    }
}
