/*
 * Wraps one Aspose.Diagram page as a comparison node and builds its whole comparison model in the
 * constructor. It walks the page's shapes recursively. Group shapes become ShapeGroup entries in a
 * group tree, and every other shape becomes a ComparisonShape in the flat Shapes list, with
 * page-level coordinates for grouped members. It then resets the ShapeGroup counter, moves shapes
 * named "Dynamic connector" to the end, wraps the page connects and copies page-sheet properties
 * into a ComparisonPageStyle, including a nested ComparisonPage for any background page. Clone
 * rebuilds this model from the same page instead of copying fields.
 */
using System;
using System.Collections.Generic;
using Aspose.Diagram;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Shape = Aspose.Diagram.Shape;

namespace GalnoRas.Comparison.Diagram
{
    internal class ComparisonPage : ComparisonNodeBase, IComparisonNode2
    {
        private readonly Aspose.Diagram.Page _page;

        /// <summary>
        /// The order matters: the shape walk must fill Shapes and GroupsCollection before
        /// SortedShapes reorders them, and the static ShapeGroup counter is cleared only after
        /// every group on this page exists, so the next page starts from a cleared counter.
        /// </summary>
        internal ComparisonPage(Aspose.Diagram.Page page, IComparisonNode2 nodeParent)
        {
            _page = page;

            Shapes = new List<IDrawingShape>();
            GroupsCollection = new List<ShapeGroupInfo>();
            Parent = nodeParent;

            // Only top-level shapes are visited here, with a null parent group. Members of groups
            // are reached by the recursion inside AddShapesWithoutGroup.
            foreach (Shape shape in _page.Shapes)
            {
                AddShapesWithoutGroup(shape, null, false);
            }

            ClearCounterForGroup();

            SortedShapes();
            ConnectInitialization();
            StyleInitialization();

            StyleChangeInfo = new StyleChangeInfo[0];
            StatusForUpdate = "";

            // Page size is narrowed from double to float for these properties; the Style
            // coordinates keep the double values.
            Width = (float)page.PageSheet.PageProps.PageWidth.Value;
            Height = (float)page.PageSheet.PageProps.PageHeight.Value;
        }

        /// <summary>
        /// Gets or sets Node Position.
        /// </summary>
        public int NodePosition { get; set; }

        /// <summary>
        /// Gets or sets virtual parent.
        /// </summary>
        public IComparisonNode2 VirtualParent { get; set; }

        /// <summary>
        /// Gets or sets a width.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Gets or sets a height.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Gets collection of groups on the page
        /// </summary>
        public IList<ShapeGroupInfo> GroupsCollection { get; set; }

        /// <summary>
        /// Gets Comparison Node Type.
        /// </summary>
        public string ComparisonNodeType { get { return "Page"; } }

        /// <summary>
        /// Gets or sets parent. 
        /// </summary>
        public IComparisonNode2 Parent { get; set; }

        /// <summary>
        /// Gets a list of connectors on the page.
        /// </summary>
        public IList<IConnectionInfo> Connects { get; set; }

        #region method
        private static void Set2DCoordinateGroup(Aspose.Diagram.Shape shape, ShapeGroupInfo @group, ShapeGroupInfo _group)
        {
            // This branch reads _group, so it relies on IsInGroup being false for top-level
            // shapes, where _group is null.
            if (shape.IsInGroup())
            {
                // The child's pin is in the parent's local frame, measured from the parent's
                // lower-left corner. That corner is taken as the parent pin minus half its width
                // and height.
                var absolutePinX = _group.Coordinates.PinX - _group.Coordinates.Width / 2 + shape.XForm.PinX.Value;
                var absolutePinY = _group.Coordinates.PinY - _group.Coordinates.Height / 2 + shape.XForm.PinY.Value;
                var relativePinX = absolutePinX - _group.Coordinates.PinX;
                var relativePinY = absolutePinY - _group.Coordinates.PinY;

                // Rotates the offset from the parent pin by the parent angle in radians. For
                // example, with parent pin (4,3), size 2x2, child pin (2,1) and angle π/2:
                // absolute (5,3), relative (1,0), rotated (0,1), final pin (4,4).
                var rotationX = relativePinX * Math.Cos(_group.Coordinates.Angle) - relativePinY * Math.Sin(_group.Coordinates.Angle);
                var rotationY = relativePinY * Math.Cos(_group.Coordinates.Angle) + relativePinX * Math.Sin(_group.Coordinates.Angle);

                var x = rotationX + _group.Coordinates.PinX;
                var y = rotationY + _group.Coordinates.PinY;

                @group.Coordinates.PinX = x;
                @group.Coordinates.PinY = y;

                // Stores the shape's angle combined with the parent's angle.
                @group.Coordinates.Angle = shape.XForm.Angle.Value + _group.Coordinates.Angle;
            }
            else
            {
                @group.Coordinates.PinX = shape.XForm.PinX.Value;
                @group.Coordinates.PinY = shape.XForm.PinY.Value;
                @group.Coordinates.Angle = shape.XForm.Angle.Value;
            }

            // Size, local pin, Del and resize mode are copied unchanged in both branches; only the
            // pin and angle depend on nesting.
            @group.Coordinates.Height = shape.XForm.Height.Value;
            @group.Coordinates.Width = shape.XForm.Width.Value;
            @group.Coordinates.LocPinX = shape.XForm.LocPinX.Value;
            @group.Coordinates.LocPinY = shape.XForm.LocPinY.Value;
            @group.Coordinates.Del = shape.XForm.Del;
            @group.Coordinates.ResizeValue = shape.XForm.ResizeMode.Value;
        }

        /// <summary>
        /// Group shapes never enter Shapes. They go into the group tree, and only their non-group
        /// members, at any depth, are added to the flat list.
        /// </summary>
        private void AddShapesWithoutGroup(Shape shape, ShapeGroupInfo _group, bool subShape)
        {
            if (shape.Type.Equals(TypeValue.Group))
            {
                ShapeGroupInfo group = new ShapeGroup(shape, this);

                Set2DCoordinateGroup(shape, group, _group);

                // Top-level groups go into the page's GroupsCollection; nested ones go into their
                // parent group's collection and get a back link through Parent.
                if (_group != null)
                {
                    _group.GroupsCollection.Add(group);
                    group.Parent = _group;
                }
                else
                {
                    GroupsCollection.Add(group);
                }

                foreach (Shape shapeInGroup in shape.Shapes)
                {
                    AddShapesWithoutGroup(shapeInGroup, group, true);
                }
            }
            else
            {
                var comparisonShape = new ComparisonShape(shape, this, _group);

                // subShape is true only on recursive calls, so _group is non-null here. X = member
                // pin + group shape X - group LocPinX; for example, pin 1, group X 5 and LocPinX 2
                // give 4.
                if (subShape)
                {
                    comparisonShape.X = (float)(shape.XForm.PinX.Value + _group.Shape.X - _group.Coordinates.LocPinX);
                    comparisonShape.Y = (float)(shape.XForm.PinY.Value + _group.Shape.Y - _group.Coordinates.LocPinY);
                    // When the group is itself nested, the offset of its parent's pin from that
                    // parent's local pin is added as well.
                    if (_group.Parent != null)
                    {
                        comparisonShape.X += (float)(_group.Parent.Coordinates.PinX - _group.Parent.Coordinates.LocPinX);
                        comparisonShape.Y += (float)(_group.Parent.Coordinates.PinY - _group.Parent.Coordinates.LocPinY);
                    }
                }

                Shapes.Add(comparisonShape);
            }
        }

        private static void ClearCounterForGroup()
        {
            ShapeGroup.ClearCounter();
        }

        private void ConnectInitialization()
        {
            // One wrapper per page connect, in the page's order; the capacity is preset from the
            // connect count.
            Connects = new List<IConnectionInfo>(_page.Connects.Count);
            
            foreach (Connect connect in _page.Connects)
            {
                IConnectionInfo comparisonConnect = new ComparisonConnectForPage.ComparisonConnect(connect);
                Connects.Add(comparisonConnect);
            }
        }

        /// <summary>
        /// Matches are collected first and removed afterwards, because removing from Shapes while
        /// enumerating it would throw. Connectors keep their relative order and move to the end, as
        /// do the other shapes.
        /// </summary>
        private void SortedShapes()
        {
            var dynamicConnector = new List<IDrawingShape>();
            foreach (IDrawingShape node in Shapes)
            {
                // The name is resolved from NameU together with the master object and master name,
                // then compared case-sensitively with the exact text.
                if (ValueHelpers2.ReplaceOrDefaultName(node.Style.Names.NameU, node.GetMasterObject(), node.GetMasterName()).Equals("Dynamic connector"))
                {
                    dynamicConnector.Add(node);
                }
            }
            foreach (var node in dynamicConnector)
            {
                Shapes.Remove(node);
            }
            Shapes.AddRange(dynamicConnector);
        }

        private void StyleInitialization()
        {
            // Page-level size comes from PageProps, and the sheet's own XForm is stored separately
            // under Coordinates.XForm.
            Style = new ComparisonPageStyle();
            Style.PageProperties.Background = _page.Background;

            Style.Names.Name = _page.Name;
            Style.Names.NameU = _page.NameU;
            Style.ReviewerID = _page.ReviewerID;

            // A background page is built as a full ComparisonPage, with its own shape walk and
            // style, and this page as its parent. HaveBackPage is set in both branches, so it
            // always reflects the current page.
            if (_page.BackPage != null)
            {
                Style.PageProperties.BackPage = new ComparisonPage(_page.BackPage, this);
                Style.PageProperties.HaveBackPage = true;
            }
            else Style.PageProperties.HaveBackPage = false;

            Style.Coordinates.Height = _page.PageSheet.PageProps.PageHeight.Value;
            Style.Coordinates.Width = _page.PageSheet.PageProps.PageWidth.Value;

            Style.Coordinates.XForm.Height = _page.PageSheet.XForm.Height.Value;
            Style.Coordinates.XForm.Width = _page.PageSheet.XForm.Width.Value;
            Style.Coordinates.XForm.Angle = _page.PageSheet.XForm.Angle.Value;
            Style.Coordinates.XForm.Del = _page.PageSheet.XForm.Del;
            Style.Coordinates.XForm.FlipX = _page.PageSheet.XForm.FlipX.Value;
            Style.Coordinates.XForm.FlipY = _page.PageSheet.XForm.FlipY.Value;
            Style.Coordinates.XForm.LocPinX = _page.PageSheet.XForm.LocPinX.Value;
            Style.Coordinates.XForm.LocPinY = _page.PageSheet.XForm.LocPinY.Value;
            Style.Coordinates.XForm.PinX = _page.PageSheet.XForm.PinX.Value;
            Style.Coordinates.XForm.PinY = _page.PageSheet.XForm.PinY.Value;
            Style.Coordinates.XForm.ResizeValue = _page.PageSheet.XForm.ResizeMode.Value;

            Style.Coordinates.PageOrientation = _page.PageSheet.PrintProps.PrintPageOrientation.Value;

            Style.PageProperties.DrawingResizeTypeValue = _page.PageSheet.PageProps.DrawingResizeType.Value;
            Style.PageProperties.DrawingScaleTypeValue = _page.PageSheet.PageProps.DrawingScaleType.Value;
            Style.PageProperties.DrawingScaleValue = _page.PageSheet.PageProps.DrawingScale.Value;
            Style.PageProperties.PageScaleValue = _page.PageSheet.PageProps.PageScale.Value;
            Style.PageProperties.ShadowObliqueAngleValue = _page.PageSheet.PageProps.ShdwObliqueAngle.Value;
            Style.PageProperties.ShadowOffsetXValue = _page.PageSheet.PageProps.ShdwOffsetX.Value;
            Style.PageProperties.ShadowOffsetYValue = _page.PageSheet.PageProps.ShdwOffsetY.Value;
            Style.PageProperties.ShadowScaleFactorValue = _page.PageSheet.PageProps.ShdwScaleFactor.Value;
            Style.PageProperties.ShadowTypeValue = _page.PageSheet.PageProps.ShdwType.Value;
            Style.PageProperties.UIVisibilityValue = _page.PageSheet.PageProps.UIVisibility.Value;
        }
        #endregion

        /// <summary>
        /// Returns the shape of each top-level group only. Nested groups stay reachable through
        /// their parent group's GroupsCollection, not through this array.
        /// </summary>
        public IComparisonNode2[] GetShapesCollectionWithGroup()
        {
            var nodes = new List<IComparisonNode2>(GroupsCollection.Count);
            foreach (var group in GroupsCollection)
            {
                nodes.Add((IComparisonNode2)group.Shape);
            }
            return nodes.ToArray();
        }

        /// <summary>
        /// Gets or sets list of comparison shapes.
        /// </summary>
        public List<IDrawingShape> Shapes { get; set; }

        /// <summary>
        /// Gets or sets style.
        /// </summary>
        public ConnectorStyle Style { get; set; }

        /// <summary>
        /// Gets or sets page identifier in document.
        /// </summary>
        public int Id
        {
            // The setter writes through to the wrapped Aspose page, so clones built from the same
            // page see the change.
            get { return _page.ID; }
            set { _page.ID = value; }
        }

        /// <summary>
        /// Gets or sets Status for Update.
        /// </summary>
        public string StatusForUpdate { get; set; }

        /// <summary>
        /// Gets or sets change type.
        /// </summary>
        public ChangeType Type { get; set; }

        /// <summary>
        /// Gets or sets style change infos.
        /// </summary>
        public StyleChangeInfo[] StyleChangeInfo { get; set; }

        /// <summary>
        /// Get aspose object
        /// </summary>
        /// <returns>Aspose object</returns>
        public object GetAsposeObject()
        {
            // Returns the wrapped page itself, the same reference the constructor received, so
            // edits through it affect the source document.
            return _page;
        }

        /// <summary>
        /// Make Clone
        /// </summary>
        /// <returns>Cloned node</returns>
        public IComparisonNode2 Clone()
        {
            // Rebuilds the whole model from the same page, so NodePosition, VirtualParent and Type
            // return to their defaults, StatusForUpdate is "" and StyleChangeInfo is empty, while
            // the Aspose page stays shared.
            return new ComparisonPage(_page, Parent);
        }
    }
}
