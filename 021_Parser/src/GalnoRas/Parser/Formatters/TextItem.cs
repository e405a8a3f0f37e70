using System;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents parts of text suitable for formatting.
    /// For each item will be generated text search results along with their formatted string.
    /// </summary>
    public sealed class TextItem
    {
        private readonly TextItemOptions _options;
        private readonly string _hyperlink;
        /// <summary>
        /// Text is mutable because AddText can append to this item when the options and hyperlink
        /// match.
        /// </summary>
        private string _text;
        private TextItem _nextItem;

        /// <summary>
        /// Creates new instance of TextItem.
        /// </summary>
        /// <param name="text">Text of the item.</param>
        /// <param name="hyperlink">Hyperlink of the item, if any.</param>
        /// <param name="options">Options of the item.</param>
        public TextItem(string text, string hyperlink, TextItemOptions options)
        {
            _text = text;
            _hyperlink = hyperlink;
            _options = options;
        }

        /// <summary>
        /// Gets text value of this item.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Gets hyperlink of this item if any.
        /// </summary>
        public string Hyperlink
        {
            get { return _hyperlink; }
        }

        /// <summary>
        /// Gets value indicating whether this item is hyperlink.
        /// </summary>
        public bool IsHyperlink
        {
            // An empty hyperlink string counts as no hyperlink.
            get { return string.IsNullOrEmpty(Hyperlink) == false; }
        }

        /// <summary>
        /// Gets next item of the text part. If next item does not exist, returns null.
        /// </summary>
        public TextItem NextItem
        {
            get { return _nextItem; }
        }

        /// <summary>
        /// Gets value indicating whether this item is the last item.
        /// </summary>
        public bool IsLast
        {
            get { return NextItem == null; }
        }

        /// <summary>
        /// Gets options of this text item.
        /// </summary>
        public TextItemOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Adds the text to this item if it has same options or creates new next item with the text and options provided.
        /// </summary>
        /// <param name="itemText">Text of the item.</param>
        /// <returns>New next TextItem object which has given text and default options OR the current <see cref="TextItem">item</see>.</returns>
        public TextItem AddText(string itemText)
        {
            return AddText(itemText, null, TextItemOptions.Empty);
        }

        /// <summary>
        /// Adds the text to this item if it has same options or creates new next item with the text and options provided.
        /// </summary>
        /// <param name="itemText">Text of the item.</param>
        /// <param name="itemHyperlink">Hyperlink of the item.</param>
        /// <returns>New next TextItem object which has given text and default options OR the current <see cref="TextItem">item</see>.</returns>
        public TextItem AddText(string itemText, string itemHyperlink)
        {
            return AddText(itemText, itemHyperlink, TextItemOptions.Empty);
        }

        /// <summary>
        /// Adds the text to this item if it has same options or creates new next item with the text and options provided.
        /// </summary>
        /// <param name="itemText">Text of the item.</param>
        /// <param name="itemOptions">Options of the item.</param>
        /// <returns>New next TextItem object which has given text and default options OR the current <see cref="TextItem">item</see>.</returns>
        public TextItem AddText(string itemText, TextItemOptions itemOptions)
        {
            return AddText(itemText, null, itemOptions);
        }

        /// <summary>
        /// Adds the text to this item if it has same options or creates new next item with the text and options provided.
        /// </summary>
        /// <param name="itemText">Text of the item.</param>
        /// <param name="itemHyperlink">Hyperlink of the item.</param>
        /// <param name="itemOptions">Options of the item.</param>
        /// <returns>New next TextItem object which has given text and default options OR the current <see cref="TextItem">item</see>.</returns>
        public TextItem AddText(string itemText, string itemHyperlink, TextItemOptions itemOptions)
        {
            // Appending is allowed only on the last item of the chain; calling it on an inner item
            // throws so the chain is never cut or branched.
            if (IsLast == false)
            {
                throw new InvalidOperationException();
            }

            // Options are compared by value through the overloaded operator, and hyperlinks by
            // string equality, so null and an empty string count as different hyperlinks here.
            if (Options == itemOptions && Hyperlink == itemHyperlink)
            {
                // add text to the existing text item
                _text += itemText;
                // When merged, the caller gets the same item back and should keep appending
                // through the returned reference.
                return this;
            }

            // Otherwise a new item is linked as the next item and becomes the new tail.
            _nextItem = new TextItem(itemText, itemHyperlink, itemOptions);
            return _nextItem;
        }
    }
}
