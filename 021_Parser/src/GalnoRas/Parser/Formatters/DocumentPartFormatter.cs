namespace GalnoRas.Parser.Formatters
{
    using System;

    /// <summary>
    /// Represents a base class of text formatter to format extracted document parts.
    /// </summary>
    /// <typeparam name="T">The type of document part.</typeparam>
    public abstract class DocumentPartFormatter<T> where T : class
    {
        private T previousItem;
        private DocumentPartOptions previousDocumentPartOptions;

        /// <summary>
        /// Gets a value indicating whether anything was formatted.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.previousItem == null; }
        }

        /// <summary>
        /// Gets the item of document part formatting parameters for the previously added part. 
        /// </summary>
        protected T PreviousItem
        {
            get { return this.previousItem; }
        }

        /// <summary>
        /// Gets the document part formatting parameters for the previously added part. 
        /// </summary>
        protected DocumentPartOptions PreviousDocumentPartOptions
        {
            get { return this.previousDocumentPartOptions; }
        }

        /// <summary>
        /// Gets a value indicating whether this is a first item formatted.
        /// </summary>
        protected bool IsFirstItem
        {
            get { return this.previousItem == null && this.previousDocumentPartOptions == null; }
        }

        /// <summary>
        /// Prepares formatter instance to reuse it for other document.
        /// </summary>
        public virtual void Reset()
        {
            this.previousItem = default(T);
            this.previousDocumentPartOptions = null;
        }

        /// <summary>
        /// Formats a document part and returns text resulting from formatting.
        /// </summary>
        /// <param name="item">Document part object.</param>
        /// <param name="documentPartOptions">The parameters used to format document parts.</param>
        /// <returns>Formatted document item.</returns>
        public string GetText(T item, DocumentPartOptions documentPartOptions)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            
            string formattedText = this.FormatText(item, documentPartOptions);

            previousItem = item;
            previousDocumentPartOptions = documentPartOptions;

            return formattedText;
        }

        /// <summary>
        /// Formats a document part and returns text resulting.
        /// </summary>
        /// <param name="item">Document part object.</param>
        /// <returns>Formatted document item.</returns>
        public string GetText(T item)
        {
            return this.GetText(item, DocumentPartOptions.Empty);
        }
        
        /// <summary>
        /// Performs formatting logic.
        /// </summary>
        /// <param name="item">Document part object to be formatted.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Formatted document part.</returns>
        protected abstract string FormatText(T item, DocumentPartOptions documentPartOptions);
    }
}
