using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;


namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents text area on document page. Text area consists of text area items, that
    /// have text, rectangle and formatting style.
    /// </summary>
    public sealed class TextArea
    {
        #region Fields

        /// <summary>
        /// Stores empty collection. This field is read-only.
        /// </summary>
        private static readonly ReadOnlyCollection<TextAreaItem> _empty =
            new ReadOnlyCollection<TextAreaItem>(new List<TextAreaItem>());

        /// <summary>
        /// Null until a page is set; cleared again when the area is removed from its page.
        /// </summary>
        private DocumentPage _page;
        private Rectangle _rectangle;
        private string _text;
        private IList<TextAreaItem> _items;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>TextArea</c> class.
        /// </summary>
        /// <param name="items">The collection of text area items.</param>
        /// <param name="page">The document page that contains the text area.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <c>items</c> is <c>null</c>.
        /// Thrown if <c>page</c> is <c>null</c>.
        /// </exception>
        public TextArea(IList<TextAreaItem> items, DocumentPage page) : this(items)
        {
            // The items check in the chained constructor runs first, so null items are reported
            // before a null page.
            if (page == null)
            {
                throw new ArgumentNullException(Resources.ErrorMessages.GetString("TextArea.NullPage"));
            }

            SetPage(page);
            // The area registers itself with its page here, so creating it with a page has that
            // side effect on the page.
            Page.add(this);
        }

        /// <summary>
        /// Initializes a new instance of the <c>TextArea</c> class.
        /// </summary>
        /// <param name="rectangle">The area rectangle.</param>
        /// <param name="text">The text of the area.</param>
        /// <param name="page">The document page that contains the text area.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <c>rectangle</c> is <c>null</c>.
        /// Thrown if <c>page</c> is <c>null</c>.
        /// </exception>
        public TextArea(Rectangle rectangle, string text, DocumentPage page) : this(rectangle, text)
        {
            if (page == null)
            {
                throw new ArgumentNullException(Resources.ErrorMessages.GetString("TextArea.NullPage"));
            }

            SetPage(page);
            Page.add(this);
        }

        /// <summary>
        /// Initializes a new instance of the <c>TextArea</c> class.
        /// </summary>
        /// <param name="items">The collection of text area items.</param>
        internal TextArea(IList<TextAreaItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(Resources.ErrorMessages.GetString("TextArea.NullItems"));
            }

            // An empty list gets the shared empty collection, an empty rectangle and empty text,
            // because the merge below needs at least one item.
            if (items.Count > 0)
            {
                // The items are wrapped in a read-only view, not copied, so later changes to the
                // caller's list show through Items while Rectangle and Text keep the values
                // computed here.
                _setItems(new ReadOnlyCollection<TextAreaItem>(items));
                StringBuilder text = new StringBuilder();
                _setRectangle(_mergeItems(items, text));
                _setText(text.ToString());
            }
            else
            {
                _setItems(_empty);
                _setRectangle(Rectangle.Empty);
                _setText(string.Empty);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <c>TextArea</c> class.
        /// </summary>
        /// <param name="rectangle">The area rectangle.</param>
        /// <param name="text">The text of the area.</param>
        internal TextArea(Rectangle rectangle, string text)
        {
            if(rectangle == null)
            {
                throw new ArgumentNullException(Resources.ErrorMessages.GetString("TextArea.NullRectangle"));
            }

            _setRectangle(rectangle);
            // Null text is stored as empty, so Text is never null.
            _setText(text == null ? string.Empty : text);
            _setItems(_empty);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the document page that contains the area.
        /// </summary>
        public DocumentPage Page
        {
            get { return _page; }
        }

        /// <summary>
        /// Sets document page on which the text area rectangle is placed.
        /// </summary>
        /// <param name="page">The document page to set.</param>
        internal void SetPage(DocumentPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Gets text area rectangle.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return _rectangle; }
        }

        private void _setRectangle(Rectangle rectangle)
        {
            _rectangle = rectangle;
        }

        /// <summary>
        /// Gets the text of the area.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        private void _setText(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Gets collection of the text area items. This collection is read-only.
        /// </summary>
        public IList<TextAreaItem> Items
        {
            get { return _items; }
        }

        private void _setItems(IList<TextAreaItem> items)
        {
            _items = items;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Delete text area from the page.
        /// </summary>
        public void Dispose()
        {
            // Removing the area from its page and clearing the page makes a second call do
            // nothing.
            if (Page != null)
            {
                Page.remove(this);
                SetPage(null);
            }
        }

        /// <summary>
        /// Combines rectangles of text area items into one rectangle and combines their text into <c>text</c>.
        /// </summary>
        /// <param name="items">The collection of text area items.</param>
        /// <param name="text">To store combined text of text area items.</param>
        /// <returns>The rectangle that does combine rectangles of text area items.</returns>
        private static Rectangle _mergeItems(IList<TextAreaItem> items, StringBuilder text)
        {
            TextAreaItem item;
            // Nullable bounds mean the first item sets every edge; later items only widen them.
            double? left = null, top = null, right = null, bottom = null;
            foreach (TextAreaItem value in items)
            {
                item = value;
                if (!left.HasValue || left > item.Rectangle.Left)
                {
                    left = item.Rectangle.Left;
                }

                if (!top.HasValue || top > item.Rectangle.Top)
                {
                    top = item.Rectangle.Top;
                }

                if (!right.HasValue || right < item.Rectangle.Right)
                {
                    right = item.Rectangle.Right;
                }

                if (!bottom.HasValue || bottom < item.Rectangle.Bottom)
                {
                    bottom = item.Rectangle.Bottom;
                }

                text.Append(item.Text);
            }
            // The bounding box of all items: items spanning left 10 to 30 and 20 to 50 give left
            // 10 and width 40. Text is joined with no separator.
            return new Rectangle(left.Value, top.Value, right.Value - left.Value, bottom.Value - top.Value);
        }
        #endregion
    }

    /// <summary>
    /// Represents text area item that is used for combining text areas. Text area consists of text 
    /// area items, that have text, rectangle and formatting style.
    /// </summary>
    public sealed class TextAreaItem
    {
        #region Fields

        private Rectangle _rectangle;
        private double _baseline;
        private string _text;
        private TextProperties _textProperties;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>TextAreaItem</c> class.
        /// </summary>
        /// <param name="rectangle">The area rectangle.</param>
        /// <param name="text">The text of the area.</param>
        /// <param name="textProperties">The text properties.</param>
        /// <param name="baseLine">The base line of the text item.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown, if <c>rectangle</c> is <c>null</c>.
        /// </exception>
        public TextAreaItem(Rectangle rectangle, string text, TextProperties textProperties, double baseLine)
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException(Resources.ErrorMessages.GetString("TextAreaItem.NullRectangle"));
            }

            _setRectangle(rectangle);
            // Null text and null properties are replaced with empty values, so both properties are
            // never null.
            _setText(text == null ? string.Empty : text);
            _setTextProperties(textProperties == null ? TextProperties.Empty : textProperties);
            _setBaseLine(baseLine);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get text area rectangle.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return _rectangle; }
        }

        private void _setRectangle(Rectangle rectangle)
        {
            _rectangle = rectangle;
        }

        /// <summary>
        /// Gets baseline of the text item.
        /// </summary>
        public double BaseLine
        {
            get { return _baseline; }
        }

        private void _setBaseLine(double baseline)
        {
            _baseline = baseline;
        }

        /// <summary>
        /// Gets the text of the area.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        private void _setText(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Gets the text properties.
        /// </summary>
        public TextProperties TextProperties
        {
            get { return _textProperties; }
        }

        private void _setTextProperties(TextProperties textProperties)
        {
            _textProperties = textProperties;
        }
        #endregion
    }

    /// <summary>
    /// Represents options for search of text areas.
    /// </summary>
    public sealed class TextAreaSearchOptions
    {
        #region Fields

        private string _expression;
        private Rectangle _rectangle;
        private bool _isIgnoreFormatting;
        private bool _uniteSegments;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets regular expression to use for searching text areas.
        /// </summary>
        public string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        /// <summary>
        /// Gets or sets rectangle used as limits for text areas search. If specified rectangle is null then
        /// the whole page is used as search limits.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        /// <summary>
        /// Gets or sets value determined whether text extractor should treat segments containing text 
        /// with same properties as one segment.
        /// </summary>
        public bool IgnoreFormatting
        {
            get { return _isIgnoreFormatting; }
            set { _isIgnoreFormatting = value; }
        }

        /// <summary>
        /// Gets or sets value determined whether text extractor should unite returned segments. Can be assigned
        /// <c>true</c> only if method does return text areas.
        /// </summary>
        public bool UniteSegments
        {
            get { return _uniteSegments; }
            set { _uniteSegments = value; }
        }
        #endregion
    }
    /// <summary>
    /// Stateful class containing formatting information for segments of extracted text
    /// </summary>
    public sealed partial class TextProperties : StructuredElementProperties, IEquatable<TextProperties>
    {
        #region Fields

        private bool _isEmphasized;
        private string _style;
        private Font _font;

        /// <summary>
        /// Text properties <c>null</c> object. This field is read-only.
        /// </summary>
        public static readonly TextProperties Empty = new TextProperties();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>TextProperties</c> class.
        /// </summary>
        /// <param name="isEmphasized">if set to <c>true</c> this instance is emphasized.</param>
        /// <param name="style">The style of the text segment.</param>
        public TextProperties(bool isEmphasized, string style) : base(StructuredElementType.Text)
        {
            _setEmphasized(isEmphasized);
            _setFont(Font.Empty);
            // This form has no font information, so it uses the empty font and emphasis comes only
            // from the flag.
            _setStyle(style == null ? string.Empty : style);
        }

        public TextProperties(Font font, string style) : base(StructuredElementType.Text)
        {
            if(font == null)
            {
                throw new ArgumentNullException(Resources.ErrorMessages.GetString("TextProperties.NullFont"));
            }

            _setFont(font);
            // Null style is stored as empty, so equality and hashing never see a null style.
            _setStyle(style == null ? string.Empty : style);

            // Set legacy emphasized property from italic and bold
            _setEmphasized(font.IsItalic || font.IsBold);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is emphasized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is emphasized; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmphasized
        {
            get { return _isEmphasized; }
        }

        private void _setEmphasized(bool isEmphasized)
        {
            _isEmphasized = isEmphasized;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bold.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is bold; otherwise, <c>false</c>.
        /// </value>
        [Obsolete("Use Font property instead")]
        public bool IsBold
        {
            get { return Font.IsBold; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is italic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is italic; otherwise, <c>false</c>.
        /// </value>
        [Obsolete("Use Font property instead")]
        public bool IsItalic
        {
            get { return Font.IsItalic; }
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        public string Style
        {
            get { return _style; }
        }

        private void _setStyle(string style)
        {
            _style = style;
        }

        /// <summary>
        /// Gets font used for text segment.
        /// </summary>
        public Font Font
        {
            get { return _font; }
        }

        private void _setFont(Font font)
        {
            _font = font;
        }

        #endregion Properties

        /// <summary>
        /// Determines if text properties object instances are equal.
        /// </summary>
        /// <param name="a">The first instance.</param>
        /// <param name="b">The second instance.</param>
        /// <returns><c>true</c> if the instances are equal; otherwise, <c>false</c>.</returns>
        public static bool operator ==(TextProperties a, TextProperties b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null))
            {
                // Here b is known non-null, so a null a is not equal to it.
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(TextProperties a, TextProperties b)
        {
            return !(a == b);
        }

        public bool Equals(TextProperties other)
        {
            // If parameter is null return false:
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Equality is by value over emphasis, font and style, matching the fields GetHashCode
            // combines.
            bool isFontEquals = Font.Equals(other.Font);
            bool isStyleEquals = Style == other.Style;

            return IsEmphasized == other.IsEmphasized && isFontEquals && isStyleEquals;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TextProperties);
        }

        public override int GetHashCode()
        {
            // XOR of the three hashes keeps equal values with equal hashes; identical parts can
            // cancel, which only causes collisions.
            return Style.GetHashCode() ^ Font.GetHashCode() ^ IsEmphasized.GetHashCode();
        }
    }

    /// <summary>
    /// Stores the characters that are used to separate words in the text.
    /// </summary>
    public sealed class WordSeparators
    {
        /// <summary>
        /// Stores the default word separators. This field is read-only.
        /// </summary>
        public static readonly WordSeparators Default = new WordSeparators(new char[]
        {
            ' ', '\t', '\r', '\n', '\v', '\f', '.', ',', ';', ':', '!', '?', '(', ')', '[', ']', '{', '}', '"'
        });

        /// <summary>
        /// Stores a list of characters that are used to separate words in the text. This field is read-only.
        /// </summary>
        private readonly char[] _wordSeparators;
        
        /// <summary>
        /// Initializes a new instance of the <c>WordSeparators</c> class.
        /// </summary>
        /// <param name="separators">The list of characters to use as word separators.</param>
        public WordSeparators(char[] separators)
        {
            // A null list falls back to the default separators; the given array is kept, not
            // copied.
            _wordSeparators = separators == null ? Default._wordSeparators : separators;
        }

        /// <summary>
        /// Indicates whether a specified character is a word separator.
        /// </summary>
        /// <param name="character">The character to check.</param>
        /// <returns>
        /// <c>true</c>, if character is a word separator, <c>false</c> - otherwise.
        /// </returns>
        public bool IsSeparator(char character)
        {
            return Array.IndexOf(_wordSeparators, character) > -1;
        }

        /// <summary>
        /// Checks whether specified character under <c>index</c> begins a word in the <c>text</c>.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="index">The position in the text at which to check for a word beginning.</param>
        /// <returns>
        /// <c>True</c>, if the character under <c>index</c> begins a word in the <c>text</c>, otherwise <c>false</c>.
        /// </returns>
        public bool IsWordStart(string text, int index)
        {
            bool indexInBounds = index >= 0 && index < text.Length;
            // A character starts a word when it is first in the text or follows a separator; an
            // index out of range gives false and no exception.
            return indexInBounds && (index == 0 || IsSeparator(text[index - 1]));
        }

        /// <summary>
        /// Checks whether specified character under <c>index</c> ends a word in the <c>text</c>.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="index">The position in the text at which to check for a word end.</param>
        /// <returns>
        /// <c>True</c>, if the character under <c>index</c> ends a word in the <c>text</c>, otherwise <c>false</c>.
        /// </returns>
        public bool IsWordEnd(string text, int index)
        {
            bool indexInBounds = index >= 0 && index < text.Length;
            // A character ends a word when it is last in the text or the next one is a separator:
            // in "ab c", index 1 ends a word and index 0 does not.
            return indexInBounds && (index + 1 == text.Length || IsSeparator(text[index + 1]));
        }
    }
}
