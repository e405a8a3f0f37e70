/*
 * Base for text formatters that adds helpers turning plain strings into text items and passing
 * them to the shared GetText of DocumentPartFormatter.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
	#pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class TextFormatter : DocumentPartFormatter<TextItem>
    {
        public string GetText(string text, DocumentPartOptions documentPartOptions)
        {
            return base.GetText(new TextItem(text, null, TextItemOptions.Empty), documentPartOptions);
        }

        public string GetText(params string[] texts)
        {
            // No texts gives an empty string. A null first text becomes empty, and later null or
            // empty texts are skipped.
            if (texts == null || texts.Length == 0)
            {
                return string.Empty;
            }

            var textItem = new TextItem(texts[0] ?? string.Empty, null, TextItemOptions.Empty);
            // Tracks the end of the chain, because AddText throws when called on any other item.
            var lastItem = textItem;
            for (int i = 1; i < texts.Length; i++)
            {
                if (!string.IsNullOrEmpty(texts[i]))
                {
                    lastItem = lastItem.AddText(texts[i]);
                }
            }

            return base.GetText(textItem, DocumentPartOptions.Empty);
        }
    }
    #pragma warning restore 1591
}
