/*
 * Stores the text fragments of a possible watermark and enforces what kind of formatted text its
 * owner allows. Every Add overload appends by calling the matching Insert with the current count
 * as the index. The shorter Insert overloads fill in a default font of Arial 42, a black
 * foreground and an empty background, then reach the five-argument Insert, which holds all the
 * checks. GetText joins the fragment texts, and SetText replaces all fragments with one that keeps
 * the first fragment's formatting.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Watermarks;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Watermark.Search
{
    [ComVisible(false)]
    public partial class FormattedTextFragmentCollection : RemoveOnlyListBase<FormattedTextFragment>
    {
        /// <summary>
        /// Set once at construction; Insert reads it to limit the collection to a single fragment
        /// or to reject formatted text altogether.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormattedTextFragmentCollectionType collectionType;
        internal FormattedTextFragmentCollection(FormattedTextFragmentCollectionType collectionType)
        {
            SetCollectionType(collectionType);
        }
        public FormattedTextFragmentCollectionType CollectionType
        {
            get
            {
                return collectionType;
            }
        }
        private void SetCollectionType(FormattedTextFragmentCollectionType value)
        {
            collectionType = value;
        }
        internal Font CreateDefaultFont()
        {
            return new Font("Arial", 42f);
        }
        internal Color GetDefaultForegroundColor()
        {
            return Color.Black;
        }
        internal Color GetDefaultBackgroundColor()
        {
            return Color.Empty;
        }
        /// <summary>
        /// Returns null for an empty collection rather than an empty string; otherwise it
        /// concatenates the texts in list order, e.g. fragments "Con" and "fidential" give
        /// "Confidential".
        /// </summary>
        internal virtual string GetText()
        {
            if (base.GetItems().Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                foreach (FormattedTextFragment fragment in base.GetItems())
                {
                    builder.Append(fragment.Text);
                }
                return builder.ToString();
            }
            return null;
        }
        public void Add(string text)
        {
            Insert(base.GetItems().Count, text);
        }
        public void Add(string text, Font font)
        {
            Insert(base.GetItems().Count, text, font);
        }
        public void Add(string text, Font font, Color foregroundColor)
        {
            Insert(base.GetItems().Count, text, font, foregroundColor);
        }
        public void Add(string text, Font font, Color foregroundColor, Color backgroundColor)
        {
            Insert(base.GetItems().Count, text, font, foregroundColor, backgroundColor);
        }
        public void Insert(int index, string text)
        {
            Insert(index, text, CreateDefaultFont());
        }
        public void Insert(int index, string text, Font font)
        {
            Insert(index, text, font, GetDefaultForegroundColor());
        }
        public void Insert(int index, string text, Font font, Color foregroundColor)
        {
            Insert(index, text, font, foregroundColor, GetDefaultBackgroundColor());
        }
        public void Insert(int index, string text, Font font, Color foregroundColor, Color backgroundColor)
        {
            // The checks run in this order, so an evaluation-limit failure or a full
            // single-fragment collection is reported before an unsupported-type error.
            EvaluationLimits.ValidatePartChange();
            EnsureFragmentCanBeAdded();
            EnsureFormattedTextSupported();
            // Add passes the current count here, so appending depends on the count itself being in
            // range; with two fragments, index 2 appends after both and index 0 inserts at the
            // front.
            ArgumentGuard2.RequireInRange("index", (double)index, 0.0, (double)base.GetItems().Count);
            ArgumentGuard2.RequireNotNullOrEmpty("text", text);
            // A null font is replaced by the default Arial 42, while the colors are used as given,
            // including Color.Empty.
            base.GetItems().Insert(index, CreateFragment(index, text, font ?? CreateDefaultFont(), foregroundColor, backgroundColor));
        }
        /// <summary>
        /// With no fragments this is a plain Add with default formatting; otherwise the first
        /// fragment's formatting carries over to a single new fragment, and any later fragments are
        /// dropped.
        /// </summary>
        internal virtual void SetText(string text)
        {
            if (Count == 0)
            {
                Add(text);
            }
            else
            {
                FormattedTextFragment firstFragment = this[0];
                // Builds a new Font from the first fragment's family, size and style instead of
                // reusing its instance; a null font stays null, and Insert then substitutes the
                // default.
                Font defaultFont = firstFragment.Font != null ? new Font(firstFragment.Font.FamilyName, firstFragment.Font.Size, firstFragment.Font.Style) : null;
                Color foregroundColor = firstFragment.ForegroundColor;
                Color backgroundColor = firstFragment.BackgroundColor;
                // Formatting is read before Clear because the first fragment is gone afterwards,
                // and clearing first lets a single-fragment collection accept the new fragment.
                Clear();
                Add(text, defaultFont, foregroundColor, backgroundColor);
            }
        }
        private void EnsureFragmentCanBeAdded()
        {
            if (CollectionType == FormattedTextFragmentCollectionType.SingleFragment && base.GetItems().Count != 0)
            {
                throw new NotSupportedException("This object can contain only one fragment.");
            }
        }
        private void EnsureFormattedTextSupported()
        {
            if (CollectionType == FormattedTextFragmentCollectionType.NoFormattedText)
            {
                throw new NotSupportedException("Formatted text can't be set for an object of this type.");
            }
        }
    }
}
