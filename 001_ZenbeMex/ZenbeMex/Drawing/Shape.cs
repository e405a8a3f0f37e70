// Shapes of a ZenbeMex document: a run holding a drawing; a new text-path shape is written as a VML WordArt shape (w:pict), which LibreOffice lays out.
namespace ZenbeMex.Drawing
{
    using System;
    using System.Globalization;
    using System.Security;
    using DocumentFormat.OpenXml;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public enum ShapeType
    {
        TextPlainText = 136,
        AccentBorderCallout1,
        AccentBorderCallout2,
        AccentBorderCallout3,
        AccentBorderCallout90,
        AccentCallout1,
        AccentCallout2,
        AccentCallout3,
        AccentCallout90,
        ActionButtonBackPrevious,
        ActionButtonBeginning,
        ActionButtonBlank,
        ActionButtonDocument,
        ActionButtonEnd,
        ActionButtonForwardNext,
        ActionButtonHelp,
        ActionButtonHome,
        ActionButtonInformation,
        ActionButtonMovie,
        ActionButtonReturn,
        ActionButtonSound,
        Arc,
        Arrow,
        Balloon,
        BentArrow,
        BentConnector2,
        BentConnector3,
        BentConnector4,
        BentConnector5,
        BentUpArrow,
        Bevel,
        BlockArc,
        BorderCallout1,
        BorderCallout2,
        BorderCallout3,
        BorderCallout90,
        BracePair,
        BracketPair,
        Callout1,
        Callout2,
        Callout3,
        Callout90,
        Can,
        ChartPlus,
        ChartStar,
        ChartX,
        Chevron,
        Chord,
        CircularArrow,
        Cloud,
        CloudCallout,
        Corner,
        CornerTabs,
        Cube,
        CurvedConnector2,
        CurvedConnector3,
        CurvedConnector4,
        CurvedConnector5,
        CurvedDownArrow,
        CurvedLeftArrow,
        CurvedRightArrow,
        CurvedUpArrow,
        CustomShape,
        Decagon,
        DiagonalCornersRounded,
        DiagonalCornersSnipped,
        DiagonalStripe,
        Diamond,
        Dodecagon,
        Donut,
        DoubleWave,
        DownArrow,
        DownArrowCallout,
        Ellipse,
        EllipseRibbon,
        EllipseRibbon2,
        FlowChartAlternateProcess,
        FlowChartCollate,
        FlowChartConnector,
        FlowChartDecision,
        FlowChartDelay,
        FlowChartDisplay,
        FlowChartDocument,
        FlowChartExtract,
        FlowChartInputOutput,
        FlowChartInternalStorage,
        FlowChartMagneticDisk,
        FlowChartMagneticDrum,
        FlowChartMagneticTape,
        FlowChartManualInput,
        FlowChartManualOperation,
        FlowChartMerge,
        FlowChartMultidocument,
        FlowChartOfflineStorage,
        FlowChartOffpageConnector,
        FlowChartOnlineStorage,
        FlowChartOr,
        FlowChartPredefinedProcess,
        FlowChartPreparation,
        FlowChartProcess,
        FlowChartPunchedCard,
        FlowChartPunchedTape,
        FlowChartSort,
        FlowChartSummingJunction,
        FlowChartTerminator,
        FoldedCorner,
        Frame,
        Funnel,
        Gear6,
        Gear9,
        Group,
        HalfFrame,
        Heart,
        Heptagon,
        Hexagon,
        HomePlate,
        HorizontalScroll,
        Image,
        InverseLine,
        IrregularSeal1,
        IrregularSeal2,
        LeftArrow,
        LeftArrowCallout,
        LeftBrace,
        LeftBracket,
        LeftCircularArrow,
        LeftRightArrow,
        LeftRightArrowCallout,
        LeftRightCircularArrow,
        LeftRightRibbon,
        LeftRightUpArrow,
        LeftUpArrow,
        LightningBolt,
        Line,
        MathDivide,
        MathEqual,
        MathMinus,
        MathMultiply,
        MathNotEqual,
        MathPlus,
        Moon,
        NoSmoking,
        NonIsoscelesTrapezoid,
        NonPrimitive,
        NotchedRightArrow,
        Octagon,
        OleControl,
        OleObject,
        Parallelogram,
        Pentagon,
        Pie,
        Plaque,
        PlaqueTabs,
        Plus,
        QuadArrow,
        QuadArrowCallout,
        Rectangle,
        Ribbon,
        Ribbon2,
        RightArrowCallout,
        RightBrace,
        RightBracket,
        RightTriangle,
        RoundRectangle,
        Seal,
        Seal10,
        Seal12,
        Seal16,
        Seal24,
        Seal32,
        Seal4,
        Seal6,
        Seal7,
        Seal8,
        SingleCornerRounded,
        SingleCornerSnipped,
        SmileyFace,
        SquareTabs,
        Star,
        StraightConnector1,
        StripedRightArrow,
        Sun,
        SwooshArrow,
        Teardrop,
        TextArchDownCurve,
        TextArchDownPour,
        TextArchUpCurve,
        TextArchUpPour,
        TextBox,
        TextButtonCurve,
        TextButtonPour,
        TextCanDown,
        TextCanUp,
        TextCascadeDown,
        TextCascadeUp,
        TextChevron,
        TextChevronInverted,
        TextCircleCurve,
        TextCirclePour,
        TextCurve,
        TextCurveDown,
        TextCurveUp,
        TextDeflate,
        TextDeflateBottom,
        TextDeflateInflate,
        TextDeflateInflateDeflate,
        TextDeflateTop,
        TextFadeDown,
        TextFadeLeft,
        TextFadeRight,
        TextFadeUp,
        TextHexagon,
        TextInflate,
        TextInflateBottom,
        TextInflateTop,
        TextOctagon,
        TextOnCurve,
        TextOnRing,
        TextRing,
        TextRingInside,
        TextRingOutside,
        TextSimple,
        TextSlantDown,
        TextSlantUp,
        TextStop,
        TextTriangle,
        TextTriangleInverted,
        TextWave,
        TextWave1,
        TextWave2,
        TextWave3,
        TextWave4,
        ThickArrow,
        TopCornersOneRoundedOneSnipped,
        TopCornersRounded,
        TopCornersSnipped,
        Trapezoid,
        Triangle,
        UpArrow,
        UpArrowCallout,
        UpDownArrow,
        UpDownArrowCallout,
        UturnArrow,
        VerticalScroll,
        Wave,
        WedgeEllipseCallout,
        WedgePie,
        WedgeRRectCallout,
        WedgeRectCallout
    }

    public enum RelativeHorizontalPosition
    {
        Margin,
        Page,
        Column,
        Character,
        InsideMargin,
        LeftMargin,
        OutsideMargin,
        RightMargin
    }

    public enum RelativeVerticalPosition
    {
        Margin,
        Page,
        Paragraph,
        BottomMargin,
        InsideMargin,
        Line,
        OutsideMargin,
        TopMargin
    }

    public enum HorizontalAlignment
    {
        None,
        Left,
        Center,
        Right,
        Default,
        Inside,
        Outside
    }

    public enum VerticalAlignment
    {
        None,
        Top,
        Center,
        Bottom,
        Default,
        Inline,
        Inside,
        Outside
    }

    public class Shape : Node
    {
        private readonly bool _written;
        private readonly ShapeType _shapeType;
        private readonly string _id = "ZenbeMexShape" + Guid.NewGuid().ToString("N");
        private double _width, _height, _rotation;
        private System.Drawing.Color _strokeColor = System.Drawing.Color.Black;
        private RelativeHorizontalPosition _relativeHorizontalPosition = RelativeHorizontalPosition.Column;
        private RelativeVerticalPosition _relativeVerticalPosition = RelativeVerticalPosition.Paragraph;
        private HorizontalAlignment _horizontalAlignment;
        private VerticalAlignment _verticalAlignment;

        /// <summary>
        /// A new shape; it is in the document once appended to a paragraph.
        /// </summary>
        public Shape(Document doc, ShapeType shapeType)
            : base(doc, new W.Run())
        {
            _written = true;
            _shapeType = shapeType;
            TextPath = new TextPath(this);
            Fill = new Fill(this);
            Update();
        }

        /// <summary>
        /// A drawing of a loaded document; its settings are not read from it and setting them leaves it as it is.
        /// </summary>
        internal Shape(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
            TextPath = new TextPath(this);
            Fill = new Fill(this);
        }

        public override NodeType NodeType
        {
            get { return NodeType.Shape; }
        }

        public TextPath TextPath { get; private set; }

        public Fill Fill { get; private set; }

        /// <summary>
        /// In points.
        /// </summary>
        public double Width
        {
            get { return _width; }
            set { _width = value; Update(); }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; Update(); }
        }

        /// <summary>
        /// Degrees clockwise.
        /// </summary>
        public double Rotation
        {
            get { return _rotation; }
            set { _rotation = value; Update(); }
        }

        public System.Drawing.Color StrokeColor
        {
            get { return _strokeColor; }
            set { _strokeColor = value; Update(); }
        }

        public RelativeHorizontalPosition RelativeHorizontalPosition
        {
            get { return _relativeHorizontalPosition; }
            set { _relativeHorizontalPosition = value; Update(); }
        }

        public RelativeVerticalPosition RelativeVerticalPosition
        {
            get { return _relativeVerticalPosition; }
            set { _relativeVerticalPosition = value; Update(); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; Update(); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; Update(); }
        }

        /// <summary>
        /// Writes the shape's settings into its run as a floating VML shape.
        /// </summary>
        internal void Update()
        {
            if (!_written)
                return;
            string type = "_x0000_t" + (int)_shapeType;
            string style = string.Format(CultureInfo.InvariantCulture,
                "position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;rotation:{2};mso-position-horizontal:{3};mso-position-horizontal-relative:{4};mso-position-vertical:{5};mso-position-vertical-relative:{6}",
                _width, _height, ((_rotation % 360) + 360) % 360,
                _horizontalAlignment == HorizontalAlignment.None ? "absolute" : _horizontalAlignment.ToString().ToLowerInvariant(),
                _relativeHorizontalPosition == RelativeHorizontalPosition.Column ? "text" : _relativeHorizontalPosition.ToString().ToLowerInvariant(),
                _verticalAlignment == VerticalAlignment.None ? "absolute" : _verticalAlignment.ToString().ToLowerInvariant(),
                _relativeVerticalPosition == RelativeVerticalPosition.Paragraph ? "text" : _relativeVerticalPosition.ToString().ToLowerInvariant());
            string xml = "<w:pict xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\">"
                + "<v:shapetype id=\"" + type + "\" coordsize=\"21600,21600\" o:spt=\"" + (int)_shapeType + "\"><v:path textpathok=\"t\"/><v:textpath on=\"t\" fitshape=\"t\"/></v:shapetype>"
                + "<v:shape id=\"" + _id + "\" type=\"#" + type + "\" style=\"" + style + "\" fillcolor=\"" + Html(Fill.Color) + "\" strokecolor=\"" + Html(_strokeColor) + "\">"
                + "<v:textpath style=\"font-family:&quot;" + SecurityElement.Escape(TextPath.FontFamily) + "&quot;\" string=\"" + SecurityElement.Escape(TextPath.Text ?? "") + "\"/>"
                + "</v:shape></w:pict>";
            Element.RemoveAllChildren();
            Element.AppendChild(new W.Picture(xml));
        }

        private static string Html(System.Drawing.Color color)
        {
            return string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        }
    }

    public class TextPath
    {
        private readonly Shape _shape;
        private string _text;
        private string _fontFamily = "Arial";

        internal TextPath(Shape shape)
        {
            _shape = shape;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; _shape.Update(); }
        }

        public string FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; _shape.Update(); }
        }
    }

    public class Fill
    {
        private readonly Shape _shape;
        private System.Drawing.Color _color = System.Drawing.Color.White;

        internal Fill(Shape shape)
        {
            _shape = shape;
        }

        public System.Drawing.Color Color
        {
            get { return _color; }
            set { _color = value; _shape.Update(); }
        }
    }
}
