using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Domain
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Text stamp line.
    /// </summary>
    [ComVisible(false)]
    public class StampLine
    {
        /// <summary>
        /// These fields have no initializers, so every default comes from InitializeDefaults.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _height;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Color _backgroundColor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _text;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SignatureFont _font;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Color _textColor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _textBottomIntent;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private StampTextRepeatType _repeatType;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Border _outerBorder;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Border _innerBorder;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _visible;

        /// <summary>
        /// Initializes a new instance of the <see cref="StampLine" /> class.
        /// </summary>
        public StampLine()
        {
            // Both constructors go through here, so every line starts from the same defaults.
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StampLine" /> class.
        /// </summary>
        /// <param name="text">The text.</param>
        protected StampLine(string text)
            : this()
        {
            // This runs after this(), so the given text replaces the empty default instead of
            // being overwritten by it.
            Text = text;
        }

        /// <summary>
        /// Gets or sets the strings object height.
        /// </summary>
        /// <value>
        /// The string object height.
        /// </value>
        public int Height
        {
            get => _height;
            set => _height = value;
        }
        
        /// <summary>
        /// Gets or sets a value for a backcolor background.
        /// </summary>
        /// <value>
        /// A value for a backcolor background.
        /// </value>
        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => _backgroundColor = value;
        }
        
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text value.
        /// </value>
        public string Text
        {
            get => _text;
            set => _text = value;
        }

        /// <summary>
        /// Gets or sets a value for text font.
        /// </summary>
        /// <value>
        /// A value for text font.
        /// </value>
        public SignatureFont Font
        {
            get => _font;
            set => _font = value;
        }
        
        /// <summary>
        /// Gets or sets a value for the text font color.
        /// </summary>
        /// <value>
        /// A value for the text font color.
        /// </value>
        public Color TextColor
        {
            get => _textColor;
            set => _textColor = value;
        }
        
        /// <summary>
        /// Gets or sets bottom line coordinates.
        /// </summary>
        /// <value>
        /// The bottom line coordinates.
        /// </value>
        public int TextBottomIntent
        {
            get => _textBottomIntent;
            set => _textBottomIntent = value;
        }
        
        /// <summary>
        /// Gets or sets the text repeat type.
        /// </summary>
        /// <value>
        /// The text repeat type.
        /// </value>
        public StampTextRepeatType TextRepeatType
        {
            get => _repeatType;
            set => _repeatType = value;
        }

        /// <summary>
        /// Gets or sets the outer border.
        /// </summary>
        /// <value>
        /// The outer border.
        /// </value>
        public Border OuterBorder
        {
            get => _outerBorder;
            set => _outerBorder = value;
        }
        
        /// <summary>
        /// Gets or sets the inner border.
        /// </summary>
        /// <value>
        /// The inner border.
        /// </value>
        public Border InnerBorder
        {
            get => _innerBorder;
            set => _innerBorder = value;
        }
        
        /// <summary>
        /// Gets or sets whether the stamp line is visible.
        /// </summary>
        /// <value>
        /// A value for whether the stamp line is visible.
        /// </value>
        public bool Visible
        {
            get => _visible;
            set => _visible = value;
        }

        /// <summary>
        /// Resets every property, so calling it on a configured line discards its settings. Font
        /// and both borders are replaced by new objects, so references a caller kept to the old
        /// ones no longer affect this line.
        /// </summary>
        internal void InitializeDefaults()
        {
            Visible = true;
            // Height 16, font size 14 and bottom indent 3 are separate defaults. Nothing here
            // keeps them consistent when one of them is changed.
            Height = 16;
            // With a transparent background and transparent borders, a default line shows only its
            // blue text.
            BackgroundColor = Color.Transparent;
            Text = string.Empty;
            TextColor = Color.Blue;
            TextBottomIntent = 3;
            // This must come before the next line. On first use the font field is null, so setting
            // Size first would throw NullReferenceException.
            Font = new SignatureFont();
            Font.Size = 14f;
            // Outer and inner borders are separate instances, so changing one does not change the
            // other.
            OuterBorder = new Border() { DashStyle = DashStyle.Solid, Color = Color.Transparent, Weight = 2 };
            InnerBorder = new Border() { DashStyle = DashStyle.Solid, Color = Color.Transparent, Weight = 2 };
            TextRepeatType = StampTextRepeatType.None;
        }
    }
}
