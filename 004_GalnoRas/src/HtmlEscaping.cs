/*
 * Helpers for turning text into HTML. TextState2 wraps a text value and keeps a previous value
 * beside it. CharacterEnumerator steps through a run's characters one at a time. It copies the
 * run's text into an array, takes a builder sized to that text from StringBuilderPool, and keeps
 * the element it was created for. A static table, shared by all enumerators, maps character codes
 * to the entity strings that replace them.
 */
using System.Diagnostics;

internal static partial class HtmlEscaping
{
    private sealed partial class TextState2
    {
        private bool isSet;

        private string value;

        private string previousValue;

        internal TextState2(string text)
        {
            bodr(text);
        }
    }

    internal sealed partial class CharacterEnumerator : System.Collections.IEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly System.Collections.Generic.Dictionary<int, string> Replacements = new System.Collections.Generic.Dictionary<int, string>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly System.Text.StringBuilder builder;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ElementNode4 element;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ElementNode4 currentElement;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ZenbeMex.Run run;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char[] characters;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isPending;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StyleSheet styleSheet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CssDeclarationBlock declarations;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isModified;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CssDeclarationBlock originalDeclarations;

        static CharacterEnumerator()
        {
            Replacements.Add(60, "&lt;");
            Replacements.Add(62, "&gt;");
            Replacements.Add(160, "&#xa0;");
            Replacements.Add(32, "&#x20;");
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int position = -1;
        internal CharacterEnumerator(ZenbeMex.Run run, ElementNode4 element)
        {
            this.run = run;
            characters = run.Text.ToCharArray();
            builder = StringBuilderPool.xwu(characters.Length);
            this.element = element;
            boei(this);

        }
        public bool MoveNext()
        {
            position++;
            return position < characters.Length;
        }

        public void Reset() => position = -1;
    }
}
