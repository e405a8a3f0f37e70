using System.Drawing;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Defines underline properties
    /// </summary>
    public class StampLine
    {
        #region Constructors

        public StampLine()
        {
            this.ApplyDefaults();
        }

        /// <summary>
        /// Chains to this() so defaults are applied first, and then the given text replaces the
        /// empty default.
        /// </summary>
        protected StampLine(string text):
            this()
        {
            this.Text = text;
        }

        #endregion

        #region Props
       /// <summary>
        /// Line height in pixels
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Background color
        /// </summary>
        public Color BackgroundColor { get; set; }
        /// <summary>
        /// Text to display
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Font object. <see cref="T:GalnoRas.Signature.Domain.SignatureFont" />
        /// </summary>
        public SignatureFont Font { get; set; }
        /// <summary>
        /// Text Color
        /// </summary>
        public Color TextColor { get; set; }
        /// <summary>
        /// TextBottomIntent between text bottom border and outer border line
        /// </summary>
        public int TextBottomIntent { get; set; }
        /// <summary>
        /// Way of text repeating. Possible values <see cref="T:GalnoRas.Signature.Domain.StampTextRepeatType"/>
        /// </summary>
        public StampTextRepeatType TextRepeatType { get; set; }
        /// <summary>
        /// Border outer line properties. Used to change line style, color and weight. See <see cref="T:GalnoRas.Signature.Domain.BorderLine" /> for details.
        /// </summary>
        public BorderLine OuterBorder { get; set; }
        /// <summary>
        /// Border inner line properties. Used to change line style, color and weight. See <see cref="T:GalnoRas.Signature.Domain.BorderLine" /> for details.
        /// </summary>
        public BorderLine InnerBorder { get; set; }
        /// <summary>
        /// Gets or sets the visible flag.
        /// </summary>
        /// <value>
        /// Visible.
        /// </value>
        public bool Visible { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Resets every property and replaces Font and both borders with new objects. Calling it on
        /// an existing line discards earlier settings and any shared font or border objects.
        /// </summary>
        internal void ApplyDefaults()
        {
            this.Visible = true;
            this.Height = 16;
            this.BackgroundColor = Color.Transparent;
            this.Text = string.Empty;
            this.TextColor = Color.Blue;
            this.TextBottomIntent = 3;
            this.Font = new SignatureFont();
            // Set explicitly although SignatureFont also defaults to 14; changing one of these
            // values does not change the other.
            this.Font.FontSize = 14;
            this.OuterBorder = new BorderLine();
            this.OuterBorder.Style = ExtendedDashStyle.Default;
            // Both borders default to transparent, so they are not visible, but each keeps a
            // weight of 2.
            this.OuterBorder.Color = Color.Transparent;
            this.OuterBorder.Weight = 2;
            this.InnerBorder = new BorderLine();
            this.InnerBorder.Style = ExtendedDashStyle.Default;
            this.InnerBorder.Color = Color.Transparent;
            this.InnerBorder.Weight = 2;
            this.TextRepeatType = StampTextRepeatType.None;
        }


        #endregion

    }
}
