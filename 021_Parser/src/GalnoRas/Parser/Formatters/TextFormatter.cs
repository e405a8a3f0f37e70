namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Provides formatting operations for <see cref="TextItem">TextItem</see> part of the document.
    /// </summary>
    public abstract class TextFormatter : DocumentPartFormatter<TextItem>
    {
        /// <summary>
        /// Formats specified <paramref name="text"/>.
        /// </summary>
        /// <param name="text">Text to format.</param>
        /// <param name="documentPartOptions">Formatting options.</param>
        /// <returns>Formatted text.</returns>
        public string GetText(string text, DocumentPartOptions documentPartOptions)
        {
            // Wraps the string as a single item with no hyperlink and empty options.
            return base.GetText(new TextItem(text, null, TextItemOptions.Empty), documentPartOptions);
        }

        /// <summary>
        /// Formats specified multiple texts.
        /// </summary>
        /// <param name="texts">Texts array to format.</param>
        /// <returns>Formatted texts.</returns>
        public string GetText(params string[] texts)
        {
            // A null or empty array gives an empty string without calling the base formatter.
            if (texts == null || texts.Length == 0)
            {
                return string.Empty;
            }

            // A null first element becomes an empty string so the chain always has a head item;
            // null or empty later elements are skipped.
            var firstItem = new TextItem(texts[0] ?? string.Empty, null, TextItemOptions.Empty);
            var nextItem = firstItem;
            for (int i = 1; i < texts.Length; i++)
            {
                if (!string.IsNullOrEmpty(texts[i]))
                {
                    // All pieces share the same empty options and have no hyperlink, so AddText
                    // keeps appending to the first item; for example ("a", "b", "c") yields one
                    // item with text "abc".
                    nextItem = nextItem.AddText(texts[i]);
                }
            }
            // The head item is passed, not the last one, so the formatter walks the whole chain
            // from the start.
            return base.GetText(firstItem, DocumentPartOptions.Empty);
        }
    }
}
