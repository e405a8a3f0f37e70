namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents a base class of text formatter to format extracted list.
    /// </summary>
    public abstract class ListFormatter : DocumentPartFormatter<ListItem>
    {
        /// <summary>
        /// Performs formatted text completion activities.
        /// </summary>
        /// <returns>A part of formatted document that must be added at the end of the formatted text.</returns>
        public abstract string CloseList();

        /// <summary>
        /// Performs formatting logic.
        /// </summary>
        /// <param name="text">Document part to be formatted.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Formatted text.</returns>
        public string GetText(string text, DocumentPartOptions documentPartOptions)
        {
            return this.GetText(new ListItem(text, ListItemOptions.Empty), documentPartOptions);
        }

        /// <summary>
        /// Performs text formatting logic.
        /// </summary>
        /// <param name="text">Document part to be formatted.</param>
        /// <returns>Formatted text.</returns>
        public string GetText(string text)
        {
            return this.GetText(new ListItem(text, ListItemOptions.Empty));
        }

        /// <summary>
        /// Gets list item maximum width.
        /// </summary>
        /// <param name="listItemOptions">List item formatting options.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Current list item length or null.</returns>
        public virtual int? GetItemMaxWidth(ListItemOptions listItemOptions, DocumentPartOptions documentPartOptions)
        {
            return null;
        }
    }
}
