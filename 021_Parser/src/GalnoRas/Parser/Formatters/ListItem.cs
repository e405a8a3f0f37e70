namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents the list items.
    /// </summary>
    public sealed class ListItem
    {
        private readonly string text;
        private readonly ListItemOptions options;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListItem"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="options">The options.</param>
        public ListItem(string text, ListItemOptions options)
        {
            this.text = text;
            this.options = options ?? new ListItemOptions(ListItemStyle.Bullets);
        }
        
        /// <summary>
        /// Gets the item's text content.
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// Gets the item's options.
        /// </summary>
        public ListItemOptions Options 
            => this.options;
    }
}
