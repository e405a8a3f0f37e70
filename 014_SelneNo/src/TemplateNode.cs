internal sealed partial class TemplateNode : ValueNodeBase
    {
        private TemplateNode.TokenKind kind;
        /// <summary>
        /// Set when the value is None; parts then stays null and ToText returns an empty string.
        /// </summary>
        private bool isEmptyValue;
        /// <summary>
        /// Set when the value is Normal, with the same effect on parts and ToText as isEmptyValue.
        /// </summary>
        private bool isEndValue;
        /// <summary>
        /// One part per recognized item of the value list, in list order; null for None and Normal.
        /// </summary>
        private System.Collections.Generic.List<TemplateNode.TemplatePart> parts;

        /// <summary>
        /// Builds the parts from the value list while keeping the quote nesting depth in
        /// StyleSource, so the depth left by this constructor is what the next reader of it sees. A
        /// quotesValue of None gives one pair of empty quotes, an OptionList is used as given, and
        /// any other value leaves quotes null.
        /// </summary>
        private TemplateNode(ValueBase value, ValueBase quotesValue)
            : base(value)
        {
            OptionList quotes = null;
            if (ValueCatalog.StandardProperties.None == quotesValue)
            {
                quotes = new OptionList(new ValueBase[]
                {
                    new TextToken(string.Empty),
                    new TextToken(string.Empty)
                });
            }
            else
            {
                OptionList list = quotesValue as OptionList;
                if (list != null)
                {
                    quotes = list;
                }
            }
            // These checks come after the quotes setup and return before parts is created.
            if (ValueCatalog.StandardProperties.None == value)
            {
                isEmptyValue = true;
                return;
            }
            if (ValueCatalog.StandardProperties.Normal == value)
            {
                isEndValue = true;
                return;
            }
            parts = new System.Collections.Generic.List<TemplateNode.TemplatePart>();
            // value must be an OptionList here; any other type fails the cast.
            foreach (ValueBase current in (OptionList)value)
            {
                if (ValueCatalog.StandardProperties.OpenQuote == current)
                {
                    // The open text is chosen at the current depth, then the depth rises. Example
                    // with quotes « » ‹ ›: at depth 0 this gives «, and a second open at depth 1
                    // gives ‹.
                    GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.OpenQuote, GetFirstArgument(quotes, StyleSource.GetQuoteDepth())));
                    StyleSource.SetQuoteDepth(StyleSource.GetQuoteDepth() + 1);
                }
                else
                {
                    if (ValueCatalog.StandardProperties.CloseQuote == current)
                    {
                        // At depth 0 a close adds a part with no text, which adds nothing to
                        // ToText, and the depth stays at 0.
                        if (StyleSource.GetQuoteDepth() != 0)
                        {
                            // depth - 1 picks the pair of the matching open: after one open, depth
                            // 1 gives index 1, so ».
                            GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.CloseQuote, GetSecondArgument(quotes, StyleSource.GetQuoteDepth() - 1)));
                            StyleSource.SetQuoteDepth(StyleSource.GetQuoteDepth() - 1);
                        }
                        else
                        {
                            GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.CloseQuote));
                        }
                    }
                    else
                    {
                        if (ValueCatalog.StandardProperties.NoOpenQuote == current)
                        {
                            // Raises the depth without any text, so a later close quote takes the
                            // next level's close text.
                            StyleSource.SetQuoteDepth(StyleSource.GetQuoteDepth() + 1);
                            GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.NoOpenQuote));
                        }
                        else
                        {
                            if (ValueCatalog.StandardProperties.NoCloseQuote == current)
                            {
                                // Lowers the depth only when it is positive, so it never goes
                                // below 0.
                                if (StyleSource.GetQuoteDepth() != 0)
                                {
                                    StyleSource.SetQuoteDepth(StyleSource.GetQuoteDepth() - 1);
                                }
                                GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.NoCloseQuote));
                            }
                            else
                            {
                                // Other items are read as LineStyleBase; codes 21, 22, 24 and 25
                                // become String, Uri, Attribute and Counter parts, and any other
                                // code is dropped with no part.
                                switch (((LineStyleBase)current).GetCode2())
                                {
                                    case 21:
                                        GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.String, current));
                                        break;
                                    case 22:
                                        GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.Uri, current));
                                        break;
                                    case 24:
                                        GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.Attribute, current));
                                        break;
                                    case 25:
                                        GetParts().Add(TemplateNode.TemplatePart.Create(TemplateNode.TokenKind.Counter, current));
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        internal static TemplateNode Create(ValueBase value, ValueBase quotes)
        {
            return new TemplateNode(value, quotes);
        }

        /// <summary>
        /// quotes holds open and close texts in pairs, with opens at even indexes; a depth past the
        /// last pair reuses the last pair. Example with four entries: depth 3 needs index 6, which
        /// is out of range, so index 2 is used. At least two entries are needed once the depth
        /// exceeds the pairs.
        /// </summary>
        internal string GetFirstArgument(OptionList quotes, int depth)
        {
            if (depth * 2 < quotes.Count())
            {
                return quotes[depth * 2].ToDisplayString();
            }
            return quotes[quotes.Count() - 2].ToDisplayString();
        }

        /// <summary>
        /// Takes the close text at odd index depth * 2 + 1; with four entries, depth 3 falls back
        /// to index 3.
        /// </summary>
        internal string GetSecondArgument(OptionList quotes, int depth)
        {
            if (depth * 2 + 1 < quotes.Count())
            {
                return quotes[depth * 2 + 1].ToDisplayString();
            }
            return quotes[quotes.Count() - 1].ToDisplayString();
        }

        public bool IsEmptyValue()
        {
            return isEmptyValue;
        }

        public bool IsEndValue()
        {
            return isEndValue;
        }

        public System.Collections.Generic.IList<TemplateNode.TemplatePart> GetParts()
        {
            return parts;
        }

        /// <summary>
        /// Parts with a null text, such as Uri, NoOpenQuote and NoCloseQuote parts, append nothing,
        /// since StringBuilder.Append ignores a null string.
        /// </summary>
        public string ToText()
        {
            if (IsEmptyValue() || IsEndValue())
            {
                return string.Empty;
            }
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            for (int num = 0; num < parts.Count; num++)
            {
                stringBuilder.Append(parts[num].ToText());
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// One token of the template: its kind, plus either the quote text chosen at build time or
        /// the source value for the other kinds.
        /// </summary>
        public sealed class TemplatePart
        {
            private TemplateNode.TokenKind kind;
            private ValueBase node;
            private string text;

            private TemplatePart(TemplateNode.TokenKind kind)
            {
                this.kind = kind;
            }

            private TemplatePart(TemplateNode.TokenKind kind, string text)
            {
                this.kind = kind;
                this.text = text;
            }

            private TemplatePart(TemplateNode.TokenKind kind, ValueBase node)
            {
                this.kind = kind;
                this.node = node;
            }

            /// <summary>
            /// Applied only to String tokens that contain a backslash, with each match handed to
            /// DecodeEscape.
            /// </summary>
            private static readonly System.Text.RegularExpressions.Regex escapeRegex = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeString(312678025), System.Text.RegularExpressions.RegexOptions.Compiled);

            /// <summary>
            /// Applied to every String token's text as the last step of ToText.
            /// </summary>
            private static readonly System.Text.RegularExpressions.Regex cleanupRegex = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeString(312638010), System.Text.RegularExpressions.RegexOptions.Compiled);

            internal static TemplateNode.TemplatePart Create(TemplateNode.TokenKind kind)
            {
                return new TemplateNode.TemplatePart(kind);
            }

            internal static TemplateNode.TemplatePart Create(TemplateNode.TokenKind kind, string text)
            {
                return new TemplateNode.TemplatePart(kind, text);
            }

            internal static TemplateNode.TemplatePart Create(TemplateNode.TokenKind kind, ValueBase node)
            {
                return new TemplateNode.TemplatePart(kind, node);
            }

            /// <summary>
            /// Drops the match's first character and parses the rest as hexadecimal with
            /// ParseContext.Culture; for a match such as \41, the rest 41 parses to 0x41 and yields
            /// A. Unparseable text yields an empty string, which removes the match.
            /// </summary>
            private static string DecodeEscape(System.Text.RegularExpressions.Match match)
            {
                int num;
                if (!int.TryParse(match.Value.Substring(1), System.Globalization.NumberStyles.HexNumber, ParseContext.Culture, out num))
                {
                    return string.Empty;
                }
                return new string((char)num, 1);
            }

            public TemplateNode.TokenKind GetKind()
            {
                return kind;
            }

            public ValueBase GetNode()
            {
                return node;
            }

            /// <summary>
            /// Attribute and Counter return the value's string as is, and String returns it after
            /// escape decoding and cleanup; quote kinds return their stored text, and every other
            /// kind returns null.
            /// </summary>
            public string ToText()
            {
                if (TemplateNode.TokenKind.Attribute == kind || TemplateNode.TokenKind.Counter == kind)
                {
                    return ((LineStyleBase)GetNode()).GetStringValue();
                }
                if (TemplateNode.TokenKind.String == kind)
                {
                    string value = ((LineStyleBase)GetNode()).GetStringValue();
                    if (value.IndexOf('\\') != -1)
                    {
                        // After the escapes are decoded, every occurrence of a decoded string is
                        // removed before the cleanup.
                        value = escapeRegex.Replace(value, new System.Text.RegularExpressions.MatchEvaluator(DecodeEscape)).Replace(StringDecoder.DecodeString(312678053), string.Empty);
                    }
                    return cleanupRegex.Replace(value, StringDecoder.DecodeString(312691584));
                }
                if (TemplateNode.TokenKind.OpenQuote == kind)
                {
                    return text;
                }
                if (TemplateNode.TokenKind.CloseQuote == kind)
                {
                    return text;
                }
                return null;
            }
        }
    }
