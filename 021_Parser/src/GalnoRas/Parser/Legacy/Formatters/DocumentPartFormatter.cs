/*
 * The base for formatters that render one item per call and remember the last item and options
 * they rendered. GetText checks the item, lets the subclass's FormatText build the string, and
 * only then stores the item and options, so FormatText sees the state left by the previous call.
 * Reset clears that memory, as HtmlTableFormatter does when it closes a table.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class DocumentPartFormatter<T> where T : class
    {
        private T previousItem;
        private DocumentPartOptions previousDocumentPartOptions;

        public bool IsEmpty
        {
            get { return previousItem == null; }
        }

        protected T PreviousItem
        {
            get { return previousItem; }
        }

        protected DocumentPartOptions PreviousDocumentPartOptions
        {
            get { return previousDocumentPartOptions; }
        }

        /// <summary>
        /// True only while no item has been recorded and the previous options are null. After a
        /// GetText call the stored item is non-null, so this turns false.
        /// </summary>
        protected bool IsFirstItem
        {
            get
            {
                if (previousItem != null)
                {
                    return false;
                }

                return previousDocumentPartOptions == null;
            }
        }

        public virtual void Reset()
        {
            previousItem = default(T);
            previousDocumentPartOptions = null;
        }

        public string GetText(T item, DocumentPartOptions documentPartOptions)
        {
            if (item == null)
            {
                throw new ArgumentNullException(StringResources.Get(-1213571336));
            }

            // If FormatText throws, the previous item and options keep their old values.
            string text = FormatText(item, documentPartOptions);
            previousItem = item;
            previousDocumentPartOptions = documentPartOptions;
            return text;
        }

        public string GetText(T item)
        {
            return GetText(item, DocumentPartOptions.Empty);
        }

        protected abstract string FormatText(T item, DocumentPartOptions documentPartOptions);
    }
}
