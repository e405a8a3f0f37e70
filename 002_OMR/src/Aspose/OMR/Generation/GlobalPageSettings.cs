using System.Drawing;

namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Page settings that are applied for the whole Template generation.
    /// </summary>
    public class GlobalPageSettings
    {
        /// Text element font family.
        public string FontFamily = "Arial";
        /// Text element font style.
        public FontStyle FontStyle = FontStyle.Regular;
        /// Text element font size.
        public int FontSize = 12;
        /// Template PaperSize.
        public PaperSize PaperSize = PaperSize.A4;
        /// Template Background Image.
        public string[] ImagesPaths;
        /// Bubble color that is not set in options will use this one.
        public Color BubbleColor = Color.Black;
        /// Paper left margin.
        public int PageMarginLeft = 210;
        /// Paper right margin.
        public int PageMarginRight = 210;
        /// Paper orientation.
        public Orientation Orientation = Orientation.Vertical;
        /// Bubble size.
        public BubbleSize BubbleSize = BubbleSize.Normal;

        /// Specifies the reference point settings (refMarkers).
        public ReferencePointsSettings ReferencePoints = new ReferencePointsSettings();
        /// Specifies the writing system for the template.
        public WritingSystems.WritingSystem WritingSystem;
        /// Specifies the splitting settings.
        public OverflowActions.OverflowAction Overflow;
        /// Specifies the long word handling settings.
        public Config.Enums.LongWordHandling LongWordHandling;
        /// Specifies whether multiselect is allowed.
        public bool Multiselect = true;
        /// Specifies the settings for a batch barcode.
        public Config.Elements.BarcodeConfig BatchBarcode;

        /// <summary>
        /// Copies the settings for a separate generation run. ReferencePoints, WritingSystem and
        /// Overflow are assigned as references, so both copies share those objects. ImagesPaths
        /// gets a new array, so replacing an entry in one copy leaves the other alone. BatchBarcode
        /// is not copied and stays null in the clone.
        /// </summary>
        internal GlobalPageSettings Clone()
        {
            var settings = new GlobalPageSettings();
            settings.FontFamily = FontFamily;
            settings.FontSize = FontSize;
            settings.FontStyle = FontStyle;
            settings.BubbleColor = BubbleColor;
            settings.BubbleSize = BubbleSize;
            settings.LongWordHandling = LongWordHandling;
            settings.PageMarginLeft = PageMarginLeft;
            settings.PageMarginRight = PageMarginRight;
            settings.Orientation = Orientation;
            settings.PaperSize = PaperSize;
            settings.ReferencePoints = ReferencePoints;
            settings.Overflow = Overflow;
            settings.WritingSystem = WritingSystem;
            settings.Multiselect = Multiselect;

            // A null ImagesPaths stays null in the clone rather than becoming an empty array.
            if (ImagesPaths != null)
            {
                settings.ImagesPaths = new string[ImagesPaths.Length];
                for (int i = 0; i < ImagesPaths.Length; i++)
                {
                    settings.ImagesPaths[i] = ImagesPaths[i];
                }
            }

            return settings;
        }
    }
}
