/*
 * Wraps an Aspose.Diagram Shape as a comparison node, copying its fill, line, geometry, text,
 * connection and hyperlink data into local objects when it is constructed. The constructor runs
 * the initialisers in a fixed order: Style is created first, group info is attached, and only then
 * are style, connectors, paragraphs and hyperlinks built, because each later step reads state the
 * earlier ones set. Shapes inside a group get pin or endpoint coordinates rotated about the
 * group's pin. Name and Id write straight through to the wrapped Shape, and Clone re-reads the
 * same Shape into a new wrapper.
 */
using System;
using System.Collections.Generic;
using Aspose.Diagram;
using GalnoRas.Comparison.ComparisonResult;
using GalnoRas.Comparison.Diagram.ComparisonConnectorForShape;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

namespace GalnoRas.Comparison.Diagram
{
    using System.Linq;

    internal class ComparisonShape : IDrawingShape,
                                             IComparisonNode2
    {
        /// <summary>
        /// The wrapped Aspose shape; every initialiser reads from it, and the Name and Id setters
        /// change it directly.
        /// </summary>
        private readonly Shape _shape;
        /// <summary>
        /// Captured once at construction; GetMasterObject and GetMasterName read this copy.
        /// </summary>
        private readonly Master _masterShape;

        internal ComparisonShape(Shape shape, IComparisonNode2 parentNode, ShapeGroupInfo groupInfo)
        {
            _shape = shape;

            _masterShape = shape.Master;

            // Style must exist before the calls below, since each of them writes into it or reads
            // OneD from it.
            Style = new ComparisonShapeStyle(_shape.OneD, _shape.TwoD);
            Parent = parentNode;
            // Group info has to be attached before StyleInitialisation, because the coordinate
            // setters only translate into group space when Style.GroupInfo is non-null.
            GroupStyleInit(groupInfo);
            StyleInitialisation();
            Connectors = ConnectorsInitialization();
            Paragraphs = InitializationParagraphs();
            
            Hyperlinks = InitializationHyperlinks();
            
            // Starts as an empty array and an empty status string, so neither property is null
            // right after construction.
            StyleChangeInfo = new StyleChangeInfo[0]; 

            StatusForUpdate = "";


            // Raw pin and size values are narrowed from double to float; unlike Style.XForm, these
            // are not translated into group space.
            X = (float)shape.XForm.PinX.Value;
            Y = (float)shape.XForm.PinY.Value;
            Width = (float)shape.XForm.Width.Value;
            Height = (float)shape.XForm.Height.Value;
            // PageHeight keeps its default of 0 when the shape has no page.
            if (shape.Page != null)
            {
                PageHeight = (float) shape.Page.PageSheet.PageProps.PageHeight.Value;
            }
         }

        public string ComparisonNodeType
        {
            get
            {
                return _shape.Type.ToString();
            }
        }

        public IComparisonNode2 Parent { get; set; }

        public IComparisonNode2 VirtualParent { get; set; }

        public IList<IDiagramShape> Connectors { get; set; }

        public IConnectorSet ConnectorsFriend { get; set; }

        /// <summary>
        /// Stores the group info, which may be null, and, when it is present, adds this wrapper to
        /// the group's processed-shape collection. Each construction, Clone included, adds another
        /// entry.
        /// </summary>
        private void GroupStyleInit(ShapeGroupInfo groupInfo)
        {
            Style.GroupInfo = groupInfo;
            if (groupInfo != null)
            {
                groupInfo.GetProccessedShape().Add(this);
            }
        }

        /// <summary>
        /// Turns each Connection row into a ComparisonConnector, keeping the rows in their original
        /// order; the list's capacity is preset to the row count. Friend lists are built only for
        /// shapes that are not 1-D, so ConnectorsFriend stays null for 1-D shapes.
        /// </summary>
        private IList<IDiagramShape> ConnectorsInitialization()
        {
            var connectors = new List<IDiagramShape>(_shape.Connections.Count);

            foreach (Connection connection in _shape.Connections)
            {
                var connector = new ComparisonConnector
                {
                    AutoGen = connection.AutoGen.Value,
                    DirX = connection.DirX.Value,
                    DirY = connection.DirY.Value,
                    Id = connection.ID,
                    Index = connection.IX,
                    Name = connection.Name,
                    NameU = connection.NameU,
                    Promt = connection.Prompt.Value,
                    X = connection.X.Value,
                    Y = connection.Y.Value
                };
                

                connectors.Add(connector);
            }

            if (!Style.OneD)
            {
                AddConnectingFriend();
            }
            return connectors;
        }

        /// <summary>
        /// Runs three ConnectedShapes queries with all, incoming and outgoing flags and puts the
        /// results into three separate lists of a new friends object.
        /// </summary>
        private void AddConnectingFriend()
        {
            ConnectorsFriend = new ComparisonConnectorFriendsFriendsLists();

            foreach (var connectorAllConnectedShape in _shape.ConnectedShapes(ConnectedShapesFlags.ConnectedShapesAllNodes, null))
            {
                ConnectorsFriend.AllConnectors.Add(connectorAllConnectedShape);
            }
            foreach (var connectorInput in _shape.ConnectedShapes(ConnectedShapesFlags.ConnectedShapesIncomingNodes, null))
            {
                ConnectorsFriend.InputConnectors.Add(connectorInput);
            }
            foreach (var connectorOutput in _shape.ConnectedShapes(ConnectedShapesFlags.ConnectedShapesOutgoingNodes, null))
            {
                ConnectorsFriend.OutputConnectors.Add(connectorOutput);                
            }
        }

        /// <summary>
        /// Copies fill and line cells, geometry, names and text-block settings into Style. 1-D
        /// shapes get both endpoint and pin data; the TwoD check then writes the pin data for 2-D
        /// shapes.
        /// </summary>
        private void StyleInitialisation()
        {
            Style.BackgroundStyle.BackgroundColor = _shape.Fill.FillForegnd.Value;
            Style.BackgroundStyle.FillBackground = _shape.Fill.FillBkgnd.Value;
            Style.BackgroundStyle.FillPattern = _shape.Fill.FillPattern.Value;
            Style.BackgroundStyle.FillBackgroundTrans = _shape.Fill.FillBkgndTrans.Value;
            Style.BackgroundStyle.ShapeShadowShow = _shape.Fill.ShapeShdwShow.Value;
            Style.BackgroundStyle.ShapeShadowType = _shape.Fill.ShapeShdwType.Value;
            Style.BackgroundStyle.ShadowBackground = _shape.Fill.ShdwBkgnd.Value;

            Style.Line.LineColor = _shape.Line.LineColor.Value;
            Style.Line.LineWeight = _shape.Line.LineWeight.Value;
            Style.Line.CompoundType = _shape.Line.CompoundType.Value;
            Style.Line.LinePattern = _shape.Line.LinePattern.Value;
            Style.Line.Rounding = _shape.Line.Rounding.Value;

            if (Style.OneD)
            {
                SetOneDCoordinate();
                SetTwoDCoordinate();
            }
            if (Style.TwoD)
            {
                SetTwoDCoordinate();
            }
            Style.Names.Name = _shape.Name;
            Style.Names.NameU = _shape.NameU;
            Style.Type = _shape.Type;
            AlignerForTextInitialization();


        }


        /// <summary>
        /// With no argument, it reads this wrapper's own shape; when a shape is passed, that
        /// shape's text-block cells are copied into this Style.
        /// </summary>
        private void AlignerForTextInitialization(Shape ___shape = null)
        {
            var shape = ___shape ?? _shape;

            Style.AlignerParagraph.DefaultTabStop = shape.TextBlock.DefaultTabStop.Value;
            Style.AlignerParagraph.LeftMargin = shape.TextBlock.LeftMargin.Value;
            Style.AlignerParagraph.RightMargin = shape.TextBlock.RightMargin.Value;
            Style.AlignerParagraph.TopMargin = shape.TextBlock.TopMargin.Value;
            Style.AlignerParagraph.BottomMargin = shape.TextBlock.BottomMargin.Value;
            Style.AlignerParagraph.TextBkgnd = shape.TextBlock.TextBkgnd.Value;
            Style.AlignerParagraph.TextBkgndTrans = shape.TextBlock.TextBkgndTrans.Value;
            Style.AlignerParagraph.TextDirection = shape.TextBlock.TextDirection.Value;
            Style.AlignerParagraph.VerticalAlign = shape.TextBlock.VerticalAlign.Value;
        }

        /// <summary>
        /// Grouped shapes take the rotated path when group info is available. All other shapes copy
        /// the XForm cells unchanged.
        /// </summary>
        private void SetTwoDCoordinate()
        {
            if (_shape.IsInGroup() && Style.GroupInfo != null)
            {
                TranslateGrShapeCoordinate();
                return;
            }
            Style.XForm.Height = _shape.XForm.Height.Value;
            Style.XForm.Width = _shape.XForm.Width.Value;
            Style.XForm.PinX = _shape.XForm.PinX.Value;
            Style.XForm.PinY = _shape.XForm.PinY.Value;
            Style.XForm.LocPinX = _shape.XForm.LocPinX.Value;
            Style.XForm.LocPinY = _shape.XForm.LocPinY.Value;
            Style.XForm.FlipX = _shape.XForm.FlipX.Value;
            Style.XForm.FlipY = _shape.XForm.FlipY.Value;
            Style.XForm.Angle = _shape.XForm.Angle.Value;
            Style.XForm.Del = _shape.XForm.Del;
            Style.XForm.ResizeValue = _shape.XForm.ResizeMode.Value;
        }

        /// <summary>
        /// Shifts the shape's pin by half the group's width and height so it becomes an offset from
        /// the group centre, rotates that offset by the group angle and adds the group pin.
        /// Example: group 4 by 2 at pin (10,5) with angle 0, shape pin (1,1), gives offset (-1,0),
        /// so the result is (9,5).
        /// </summary>
        private void TranslateGrShapeCoordinate()
        {
            double pinX, pinY;
            var posPinX = -(Style.GroupInfo.XForm.Width / 2) + _shape.XForm.PinX.Value;
            var posPinY = -(Style.GroupInfo.XForm.Height / 2) + _shape.XForm.PinY.Value;
            pinX = posPinX;
            pinY = posPinY;
            // This is the standard rotation: y' = y·cos + x·sin and x' = x·cos − y·sin, with the
            // angle passed to Math.Cos and Math.Sin as is.
            var rotptPinY = pinY * Math.Cos(Style.GroupInfo.XForm.Angle) + pinX * Math.Sin(Style.GroupInfo.XForm.Angle) + Style.GroupInfo.XForm.PinY;
            var rotptPinX = pinX * Math.Cos(Style.GroupInfo.XForm.Angle) - pinY * Math.Sin(Style.GroupInfo.XForm.Angle) + Style.GroupInfo.XForm.PinX;
            Style.XForm.Height = _shape.XForm.Height.Value;
            Style.XForm.Width = _shape.XForm.Width.Value;
            Style.XForm.PinX = rotptPinX;
            Style.XForm.PinY = rotptPinY;
            Style.XForm.LocPinX = _shape.XForm.LocPinX.Value;
            Style.XForm.LocPinY = _shape.XForm.LocPinY.Value;
            Style.XForm.FlipX = _shape.XForm.FlipX.Value;
            Style.XForm.FlipY = _shape.XForm.FlipY.Value;
            // Only the pin is translated; size, local pin, flips, angle and resize mode are copied
            // unchanged from the shape.
            Style.XForm.Angle = _shape.XForm.Angle.Value;
            Style.XForm.Del = _shape.XForm.Del;
            Style.XForm.ResizeValue = _shape.XForm.ResizeMode.Value;
        }

        /// <summary>
        /// Mirrors SetTwoDCoordinate for the begin and end points of 1-D shapes.
        /// </summary>
        private void SetOneDCoordinate()
        {
            if (_shape.IsInGroup() && Style.GroupInfo != null)
            {
                Translate1dGrShapeCoordinate();
                return;
            }
            Style.XForm1D.BeginX = _shape.XForm1D.BeginX.Value;
            Style.XForm1D.BeginY = _shape.XForm1D.BeginY.Value;
            Style.XForm1D.EndX = _shape.XForm1D.EndX.Value;
            Style.XForm1D.EndY = _shape.XForm1D.EndY.Value;            
            Style.XForm1D.Del = _shape.XForm1D.Del;
        }

        /// <summary>
        /// Turns each endpoint into an offset from the group centre, rotates it by the group angle
        /// and adds the group pin back. Despite their names, extentY and pinX hold the x offset,
        /// while extentX and pinY hold the y offset.
        /// </summary>
        private void Translate1dGrShapeCoordinate()
        {
            double pinX;
            double pinY;

            var startPinX = Style.GroupInfo.XForm.PinX - (Style.GroupInfo.XForm.Width / 2) + _shape.XForm1D.BeginX.Value;
            var startPinY = Style.GroupInfo.XForm.PinY - (Style.GroupInfo.XForm.Height / 2) + _shape.XForm1D.BeginY.Value;

            // This works out to BeginX − width/2; the group pin added above cancels here. Example:
            // group 4 by 2 at (10,5), angle 0, BeginX 1, BeginY 0 gives offset (-1,-1), so the
            // begin point is (9,4).
            var extentY = startPinX - Style.GroupInfo.XForm.PinX;
            var extentX = startPinY - Style.GroupInfo.XForm.PinY;

            var endPinX = Style.GroupInfo.XForm.PinX - (Style.GroupInfo.XForm.Width / 2) + _shape.XForm1D.EndX.Value;
            var endPinY = Style.GroupInfo.XForm.PinY - (Style.GroupInfo.XForm.Height / 2) + _shape.XForm1D.EndY.Value;

            var extentX2 = endPinX - Style.GroupInfo.XForm.PinX;
            var extentY2 = endPinY - Style.GroupInfo.XForm.PinY;

            pinX = extentY;
            pinY = extentX;
            // rotptPinY holds the rotated x and rotptPinX holds the rotated y, and they are used
            // in that crossed way below.
            var rotptPinY = pinX * Math.Cos(Style.GroupInfo.XForm.Angle) - pinY * Math.Sin(Style.GroupInfo.XForm.Angle);
            var rotptPinX = pinY * Math.Cos(Style.GroupInfo.XForm.Angle) + pinX * Math.Sin(Style.GroupInfo.XForm.Angle);


            pinX = extentX2;
            pinY = extentY2;
            var rotptPin2Y = pinX * Math.Cos(Style.GroupInfo.XForm.Angle) - pinY * Math.Sin(Style.GroupInfo.XForm.Angle);
            var rotptPin2X = pinY * Math.Cos(Style.GroupInfo.XForm.Angle) + pinX * Math.Sin(Style.GroupInfo.XForm.Angle);

            var x = rotptPinY + Style.GroupInfo.XForm.PinX;
            var y = rotptPinX + Style.GroupInfo.XForm.PinY;

            var x2 = rotptPin2Y + Style.GroupInfo.XForm.PinX;
            var y2 = rotptPin2X + Style.GroupInfo.XForm.PinY;
            
            Style.XForm1D.BeginX = x;
            Style.XForm1D.BeginY = y;
            Style.XForm1D.EndX = x2;
            Style.XForm1D.EndY = y2;
            Style.XForm1D.Del = _shape.XForm.Del;
        }

        /// <summary>
        /// Only Txt entries of the shape's text collection become paragraphs, and other entries are
        /// skipped. A paragraph's index therefore counts Txt entries only.
        /// </summary>
        private List<ITextNode> InitializationParagraphs()
        {
            var paragraphs = new List<ITextNode>();
            for (var i = 0; i < _shape.Text.Value.Count; i++)
            {
                if (_shape.Text.Value[i] is Txt)
                {
                    paragraphs.Add(new ComparisonParagraph(((Txt)_shape.Text.Value[i]).Text, this));
                }
            }
            ParagraphStyleSetter(paragraphs);
            return paragraphs;
        }

        /// <summary>
        /// Pairs paragraph i with Chars row i purely by index. When there are fewer Chars rows than
        /// paragraphs, the loop stops early and the extra paragraphs keep their default style.
        /// Example: 3 paragraphs and 2 rows leave the third unstyled.
        /// </summary>
        private void ParagraphStyleSetter(IList<ITextNode> paragraphs)
        {
            for (var i = 0; i < paragraphs.Count; i++)
            {
                if (i >= _shape.Chars.Count)
                {
                    break;
                }
                paragraphs[i].Style.StyleText.Color = _shape.Chars[i].Color.Value;
                paragraphs[i].Style.StyleText.ColorTrans = _shape.Chars[i].ColorTrans.Value;
                paragraphs[i].Style.StyleText.Font = _shape.Chars[i].Font.Value;
                paragraphs[i].Style.StyleText.FontName = _shape.Chars[i].FontName.Value;
                paragraphs[i].Style.StyleText.FontScale = _shape.Chars[i].FontScale.Value;
                paragraphs[i].Style.StyleText.AsianFont = _shape.Chars[i].AsianFont.Value;
                paragraphs[i].Style.StyleText.AsianFontName = _shape.Chars[i].AsianFontName.Value;
                paragraphs[i].Style.StyleText.ComplexScriptFont = _shape.Chars[i].ComplexScriptFont.Value;
                paragraphs[i].Style.StyleText.ComplexScriptFontName = _shape.Chars[i].ComplexScriptFontName.Value;
                paragraphs[i].Style.StyleText.ComplexScriptSize = _shape.Chars[i].ComplexScriptSize.Value;
                paragraphs[i].Style.StyleText.LocalizeFont = (int)_shape.Chars[i].LocalizeFont.Value;
                paragraphs[i].Style.StyleText.CaseOfLatter = (int)_shape.Chars[i].Case.Value;
                paragraphs[i].Style.StyleText.StyleForAspose = (int)_shape.Chars[i].Style.Value;
                // The raw Style value is kept in StyleForAspose and also split into separate bold,
                // italic, underline and small-caps flags.
                DecodingNorneTotyle(paragraphs[i], (int)_shape.Chars[i].Style.Value);
                paragraphs[i].Style.StyleText.Strikethrough = _shape.Chars[i].Strikethru.Value;
                paragraphs[i].Style.StyleText.DoubleUnderline = _shape.Chars[i].DblUnderline.Value;
                paragraphs[i].Style.StyleText.DoubleStrikethrough = _shape.Chars[i].DoubleStrikethrough.Value;
                paragraphs[i].Style.StyleText.Overline = _shape.Chars[i].Overline.Value;
                paragraphs[i].Style.StyleText.UseVertical = _shape.Chars[i].UseVertical.Value;
                paragraphs[i].Style.StyleText.Size = _shape.Chars[i].Size.Value;
                paragraphs[i].Style.StyleText.Highlight = _shape.Chars[i].Highlight.Value;
                paragraphs[i].Style.StyleText.Letterspace = _shape.Chars[i].Letterspace.Value;
                paragraphs[i].Parent = this;
            }
        }

        /// <summary>
        /// Resets all four flags, then walks the binary string from its last character, so j is the
        /// bit position from the low end. Bits 0 to 3 set bold, italic, underline and small caps,
        /// and higher bits are ignored. Example: 5 gives "101", which sets bold (j=0) and underline
        /// (j=2).
        /// </summary>
        private static void DecodingNorneTotyle(ITextNode paragraph, int asposeValue)
        {
            paragraph.Style.StyleText.Underline = false;
            paragraph.Style.StyleText.Italic = false;
            paragraph.Style.StyleText.Bold = false;
            paragraph.Style.StyleText.SmallCaps = false;
            if (asposeValue > 0)
            {
                var s = Convert.ToString(asposeValue, 2);
                var j = 0;
                for (var i = s.Length - 1; i >= 0; j++, i--)
                {
                    // Subtracting 48, the code of the character '0', turns the digit character
                    // into 0 or 1.
                    if ((s[i] - 48) == 1)
                    {
                        switch (j)
                        {
                            case 0:
                                paragraph.Style.StyleText.Bold = true;
                                break;
                            case 1:
                                paragraph.Style.StyleText.Italic = true;
                                break;
                            case 2:
                                paragraph.Style.StyleText.Underline = true;
                                break;
                            case 3:
                                paragraph.Style.StyleText.SmallCaps = true;
                                break;
                        }
                    }
                }
            }
        }

        public object GetMasterObject()
        {
            return _masterShape;
        }

        /// <summary>
        /// Returns the universal name of the master, or an empty string, never null, when the shape
        /// has none.
        /// </summary>
        public string GetMasterName()
        {
            string name;
            var masterShape = GetMasterObject() as Master;
            if (masterShape != null)
            {
                name = masterShape.NameU;

            }
            else
            {
               name = "";
            }
            return name;
        }
        
        /// <summary>
        /// Joins the paragraph texts with no separator, so "A" and "B" give "AB". It returns null
        /// when there are no paragraphs, because the result starts as null.
        /// </summary>
        public string GetText()
        {
            string result = null;
            foreach (ITextNode paragraph in this.Paragraphs)
            {
                result += paragraph.Text;
            }
            return result;
        }
        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }
        public float Height { get; set; }

        public float PageHeight { get; set; }

        /// <summary>
        /// Builds one ComparisonHyperlink per shape hyperlink, keeping their order. Address,
        /// sub-address and description are copied only when ValueHelpers2 does not flag them as
        /// default and they are non-empty; otherwise the property keeps its initial value.
        /// </summary>
        private List<ComparisonElement> InitializationHyperlinks()
        {
            var hyperlinks = new List<ComparisonElement>();
            foreach (Aspose.Diagram.Hyperlink shapeHyperlink in _shape.Hyperlinks)
            {
                var hyperlink = new ComparisonHyperlink
                {
                    Name = shapeHyperlink.Name
                };
                if (!ValueHelpers2.GetDefaultFlag(shapeHyperlink.Address) && !string.IsNullOrEmpty(shapeHyperlink.Address.Value))
                {
                   hyperlink.Address = shapeHyperlink.Address.Value;
                }
                if (!ValueHelpers2.GetDefaultFlag(shapeHyperlink.SubAddress) && !string.IsNullOrEmpty(shapeHyperlink.SubAddress.Value))
                {
                    hyperlink.SubAddress = shapeHyperlink.SubAddress.Value;
                }
                if (!ValueHelpers2.GetDefaultFlag(shapeHyperlink.Description) && !string.IsNullOrEmpty(shapeHyperlink.Description.Value))
                {
                    hyperlink.Description = shapeHyperlink.Description.Value;
                }

                hyperlink.Parent = this;
                hyperlinks.Add(hyperlink);
            }
            return hyperlinks;
        }

        public string Name
        {
            get
            {

                return _shape.Name;
            }

            set
            {
                // Renames the underlying Aspose shape itself, not just this wrapper.
                _shape.Name = value;
            }
            }

        public List<ITextNode> Paragraphs { get; set; }

        public ShapeStyle2 Style { get; set; }

        public ChangeType Type { get; set; }

        public StyleChangeInfo[] StyleChangeInfo { get; set; }

        public object GetAsposeObject()
        {
            return _shape;
        }

        public long Id
        {
            get
            {
                return _shape.ID;
            }

            set
            {
                // Writes the new ID into the wrapped Aspose shape.
                _shape.ID = value;
            }
        }

        public int NodePosition { get; set; }

        public string StatusForUpdate { get; set; }

        /// <summary>
        /// Builds a fresh wrapper over the same Shape, parent and group info, so all data is read
        /// again from the document. Type, VirtualParent, NodePosition and StyleChangeInfo are not
        /// carried over, and the new wrapper is added to the group's processed list.
        /// </summary>
        public IComparisonNode2 Clone()
        {
            return new ComparisonShape(_shape, Parent, Style.GroupInfo);
        }

        public List<ComparisonElement> Hyperlinks { get; set; }
    }
}
