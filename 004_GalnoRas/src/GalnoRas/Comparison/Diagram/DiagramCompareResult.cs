using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Aspose.Diagram;
using Document = GalnoRas.Comparison.File.Info.Document;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Resources.Localization;
using GalnoRas.Comparison.Result;

namespace GalnoRas.Comparison.Diagram
{
    internal class DiagramCompareResult : ComparisonResultBase
    {
        #region Fields
        private readonly List<IComparisonNode2> _pages;
        private readonly CompareOptions _settings;
        private PageInfo _pageBox ;
        private Aspose.Diagram.Diagram _diagram;
        private int _identityForNode;
        private List<IComparisonNode2> _listOfNodes;
        private int _pageNum = 1;

        #endregion

        #region Constants

        private readonly Dictionary<PaperSize,PageDimensions2> _pixSizesDiagrams =
            new Dictionary<PaperSize,PageDimensions2>()
            {
                {PaperSize.A0, new PageDimensions2(3185d, 4504d)},
                {PaperSize.A1, new PageDimensions2(2252d, 3185d)},
                {PaperSize.A2, new PageDimensions2(1593d, 2252d)},
                {PaperSize.A3, new PageDimensions2(1126d, 1593d)},
                {PaperSize.A4, new PageDimensions2(796d, 1126d)},
                {PaperSize.A5, new PageDimensions2(561d, 796d)},
                {PaperSize.A6, new PageDimensions2(398d, 561d)},
                {PaperSize.A7, new PageDimensions2(281d, 398d)},
                {PaperSize.A8, new PageDimensions2(199d, 281d)}
            };

        #endregion
        
        #region Constructor

        internal DiagramCompareResult(CompareOptions setting, List<IComparisonNode2> nodes)
        {
            _listOfNodes = new List<IComparisonNode2>(nodes);
            _pages = nodes;
            _settings = setting;
        }
        #endregion
        
        #region Properties 
        internal List<IComparisonNode2> Nodes => this._listOfNodes;

        #endregion

        #region Methods
        private static void IdCorrecting(PageCollection pages)
        {
            foreach (Page page in pages)
            {
                ShapeCollection targetShapes = page.Shapes;
                ShapeIdSetter(targetShapes);
            }
        }

        private static void ShapeIdSetter(ShapeCollection targetShapes)
        {
            int i = 1;
            foreach (Shape s in targetShapes)
            {
                s.ID = i;
                i++;
            }
        }

        private Aspose.Diagram.Diagram GetZaldeTorocument()
        {
	        if (_diagram != null)
	        {
		        return _diagram;
	        }

	        _diagram = CreateZaldeTorocument();
	        IdCorrecting(_diagram.Pages);
	        return _diagram;
        }

        private Aspose.Diagram.Diagram CreateZaldeTorocument()
        {
            return new DiffToDiagramConverter().ConvertToDiagram(this._pages, this._settings);
        }

        public override void SaveDocument(Stream document, Document source, Document target, SaveOptions saveOptions)
        {
            Aspose.Diagram.Diagram diagram = GetZaldeTorocument();

            if (_settings.PaperSize != PaperSize.NotSet)
            {
                SetPaperSize();
            }

            if (this._settings.GenerateSummaryPage && this._settings.ShowOnlySummaryPage)
            {
                var newDiagram = new Aspose.Diagram.Diagram() ;
                newDiagram.Pages.Clear();
                SummaryPageBuilder.DrawNodesToPage(_settings, newDiagram, _pages);
                newDiagram.Save(document, SaveFileFormat.VSDX);
            }
            else
            {
                diagram.Save(document, SaveFileFormat.VSDX);
            }
        }

        private void SetPaperSize()
        {
            foreach (Page page in _diagram.Pages)
            {
                double coefficientWidth, coefficientHeight;
                SetCoefficients(out coefficientHeight, out coefficientWidth, this._settings.PaperSize, page);
                page.PageSheet.PageProps.PageWidth.Value *= coefficientWidth;
                page.PageSheet.PageProps.PageHeight.Value *= coefficientHeight;
                foreach (Shape shape in page.Shapes)
                {
                    shape.SetWidth(shape.XForm.Width.Value * coefficientWidth);
                    shape.SetHeight(shape.XForm.Height.Value * coefficientHeight);
                    shape.MoveTo(shape.XForm.PinX.Value * coefficientWidth, shape.XForm.PinY.Value * coefficientHeight);
                    if (!shape.IsTextEmpty)
                    {
                        for (var i = 0; i < shape.Chars.Count; i++)
                        {
                            if (shape.Chars[i].Size.Value > 0d)
                            {
                                shape.Chars[i].Size.Value *= coefficientWidth;
                                shape.Chars[i].Letterspace.Value *= coefficientWidth;
                            }
                        }
                    }
                }
            }
        }

        private void SetCoefficients(
            out double coefficientHeight, out double coefficientWidth,
            PaperSize type, Page page)
        {
            coefficientHeight = 0d;
            coefficientWidth = 0d;
            foreach (KeyValuePair<PaperSize,PageDimensions2> pair in _pixSizesDiagrams)
            {
                if (pair.Key != type)
                {
                    continue;
                }

                PageDimensions2 sizePix = pair.Value;

                coefficientHeight = sizePix.GetHeight() / (page.PageSheet.PageProps.PageHeight.Value * 96d);
                coefficientWidth = sizePix.GetWidth() / (page.PageSheet.PageProps.PageWidth.Value * 96d);
            }
        }

        public override Stream GetStream()
        {
            Stream document;
            Aspose.Diagram.Diagram diagram = GetZaldeTorocument();
            MemoryStream stream = new MemoryStream();
            diagram.Save(document = stream, SaveFileFormat.VSDX);
            stream.Position = 0;
            return document;
        }

        public override ChangeInfo[] GetChanges(GetChangeOptions changesOptions)
        {
            List<ChangeInfo> changes = new List<ChangeInfo>();
            _identityForNode = 0;
            _listOfNodes = new List<IComparisonNode2>();
            _pageNum = 1;
            GetChanges(_pages.ToArray(), changes, changesOptions, null, null);
            return changes.ToArray();
        }

        private void GetChanges(IEnumerable<IComparisonNode2> nodes, List<ChangeInfo> changes,
            GetChangeOptions changesOptions, string sourceText, string targetText)
        {
            foreach (IComparisonNode2 node in nodes)
            {
                IComparisonNode2 child = node;
                child.NodePosition = this._identityForNode;
                this._identityForNode = this._identityForNode + 1;
                if (this._listOfNodes != null)
                {
                    this._listOfNodes.Add(child);
                }

                GetSourceTargetTexts(child, ref sourceText, ref targetText);
                if (child.Type == ChangeType.Deleted || child.Type == ChangeType.Inserted ||
                    (child.Type == ChangeType.StyleChanged && _settings.DetectStyleChanges))
                {
                    if (changesOptions.Filter == ChangeType.None || changesOptions.Filter == child.Type)
                    {
                        ChangeInfo info = new ChangeInfo();
                        info.ComparisonAction = ComparisonAction.None;
                        info.Id = child.NodePosition;
                        if (node is ITextNode)
                        {
                            info.Text = (node as ITextNode).Text;
                        }

                        if (child is ComparisonElement)
                        {
                            info.Text = (child as ComparisonElement).Description;
                        }

                        if (child is IDrawingShape)
                        {
                            ITextNode paragraph;
                            foreach (ITextNode item in (child as IDrawingShape).Paragraphs)
                            {
                                paragraph = item;
                                info.Text += paragraph.Text;
                            }
                        }
                        info.SetType(child.Type);
                        info.ComponentType = child.ComparisonNodeType;
                        info.StyleChanges = child.StyleChangeInfo;
                        info.PageInfo = _pageBox;
                        info.SourceText = sourceText;
                        info.TargetText = targetText;
                        changes.Add(info);
                        if (this._settings.CalculateCoordinates && node is ITextNode)
                        {
                            ComparisonShape sh = (ComparisonShape)(node as ComparisonParagraph).Parent;
                            info.Box = GetBox(sh.X, sh.Y, sh.Width, sh.Height);
                        }

                        if (this._settings.CalculateCoordinates && (child as ComparisonNodeBase) != null)
                        {
                            ComparisonNodeBase comparisonPage = (ComparisonPage)child;
                            info.Box = GetBox(0f, 0f, comparisonPage.Width, comparisonPage.Height);
                        }
                        if (this._settings.CalculateCoordinates && child is IDrawingShape)
                        {
                            ComparisonShape comparisonShape = (ComparisonShape)child;
                            info.Box = GetBox(comparisonShape.X, comparisonShape.Y, comparisonShape.Width,
                                comparisonShape.Height);
                        }
                    }
                }

                if (child is ComparisonNodeBase)
                {
                    _pageBox = new PageInfo(_pageNum, (int)(child as ComparisonNodeBase).Width,
                        (int)(child as ComparisonNodeBase).Height);
                    GetChanges((child as ComparisonNodeBase).Shapes.ToArray(), changes, changesOptions, sourceText,
                        targetText);
                    GetChanges((child as ComparisonNodeBase).GetShapesCollectionWithGroup(), changes, changesOptions,
                        sourceText, targetText);
                    _pageNum += 1;
                    continue;
                }

                if (!(child is IDrawingShape))
                {
                    continue;
                }

                GetChanges((child as IDrawingShape).Paragraphs.ToArray(), changes, changesOptions, sourceText,
                    targetText);
                if ((child as IDrawingShape).Hyperlinks != null)
                {
                    GetChanges((child as IDrawingShape).Hyperlinks.ToArray(), changes, changesOptions, sourceText,
                        targetText);
                }
            }
        }

        private static Result.Rectangle GetBox(float X, float Y, float Width, float Height)
        {
            ComparisonBox oldBox = new ComparisonBox(0f, 0f);
            oldBox.SetBounds(new Result.Rectangle(X, Y, Width, Height));
            Result.Rectangle box = ((IRectangleHolder)oldBox).Transform(new Result.Rectangle(X, Y, Width, Height), BoxAlignment.Rotate90);
            return box;
        }

        private void GetSourceTargetTexts(IComparisonNode2 node, ref string sourceText, ref string targetText)
        {
            if (node is IDrawingShape)
            {
                sourceText = null;
                targetText = null;
                if (node.Type == ChangeType.Inserted)
                {
                    targetText = (node as IDrawingShape).GetText();
                }
                else if (node.Type == ChangeType.Deleted)
                {
                    sourceText = (node as IDrawingShape).GetText();
                }
                else
                {
                    GetSourceTargetTexts((node as IDrawingShape).Paragraphs.ToArray(), ref sourceText,
                        ref targetText);
                }

                if (sourceText == null && targetText == null &&
                    (node.Type == ChangeType.StyleChanged && _settings.DetectStyleChanges))
                {
                    sourceText = (node as IDrawingShape).GetText();
                    targetText = (node as IDrawingShape).GetText();
                }
            }

            if (!(node is ComparisonElement))
            {
                return;
            }

            ComparisonElement link = node as ComparisonElement;
            DeleteDesriptionWithHyperLink(link);
            if (node.Type == ChangeType.Inserted)
            {
                targetText = (node as ComparisonElement).Description;
                sourceText = null;
            }
            else if (node.Type == ChangeType.Deleted)
            {
                sourceText = (node as ComparisonElement).Description;
                targetText = null;
            }
            else
            {
                if (node.Type != ChangeType.StyleChanged || !_settings.DetectStyleChanges)
                {
                    return;
                }

                sourceText = (node as ComparisonElement).Description;
                targetText = (node as ComparisonElement).Description;
            }
        }

        private void GetSourceTargetTexts(IEnumerable<IComparisonNode2> nodes, ref string sourceText,
            ref string targetText)
        {
            if (nodes is IEnumerable<ITextNode> list)
            {
                bool needToCompare = false;
                foreach (ITextNode node in list)
                {
                    if (node.Type == ChangeType.Inserted || node.Type == ChangeType.Deleted ||
                        (node.Type == ChangeType.StyleChanged && _settings.DetectStyleChanges))
                    {
                        needToCompare = true;
                    }

                    if (node.Type == ChangeType.Inserted)
                    {
                        targetText += node.Text;
                    }
                    else if (node.Type == ChangeType.Deleted)
                    {
                        sourceText += node.Text;
                    }
                    else
                    {
                        sourceText += node.Text;
                        targetText += node.Text;
                    }
                }

                if (needToCompare == false)
                {
                    sourceText = null;
                    targetText = null;
                }
            }
        }

        public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions)
        {
            string locString = "Start updating changes.";
            LoggerHub.LogTrace(locString);
            ChangeInfo[] changes = applyChangeOptions.Changes;

            this.UpdateDiagramChange(changes);
            LoggerHub.LogTrace("End updating changes.");

            this.UpdateDiagram();
        }

        private void UpdateDiagramChange(ChangeInfo[] changes)
        {
            ChangeInfo[] actualizeChanges = this.ActualizeChanges(changes);
            foreach (ChangeInfo changeInfo in actualizeChanges)
            {
                if (changeInfo == null)
                {
                    continue;
                }

                if (changeInfo.ComparisonAction.Equals(ComparisonAction.Accept))
                {
                    this.AcceptChange(changeInfo);
                }
                else if (changeInfo.ComparisonAction.Equals(ComparisonAction.Reject))
                {
                    this.RejectChange(changeInfo);
                }
            }
        }

        private void UpdateDiagram()
        {
            _diagram = this.CreateZaldeTorocument();
            IdCorrecting(_diagram.Pages);
        }

        private ChangeInfo[] ActualizeChanges(ChangeInfo[] changes)
        {
            List<ChangeInfo> infos = new List<ChangeInfo>();
            ChangeInfo[] informations = this.GetChanges(new GetChangeOptions());
            foreach (ChangeInfo information in informations)
            {
                foreach (ChangeInfo upInformation in changes)
                {
                    if (!upInformation.Id.Equals(information.Id))
                    {
                        continue;
                    }

                    information.ComparisonAction = upInformation.ComparisonAction;
                    infos.Add(information);
                    break;
                }
            }

            return infos.ToArray();
        }

        private void AcceptChange(ChangeInfo curChange)
        {
            IComparisonNode2 nodeWithAction = this._listOfNodes[curChange.Id];
            if (curChange.Type == ChangeType.Deleted)
            {
                if (!(nodeWithAction is ITextNode))
                {
                    nodeWithAction.StatusForUpdate = "delete";
                }

                if (!_settings.DetalisationLevel.Equals(DetalisationLevel.High))
                {
                    RemoveConnectorForShape(nodeWithAction);
                }

                DeleteHyperLinkWithShape(nodeWithAction);
                DeleteTextInParagraph(nodeWithAction);
                DeleteChangeType(nodeWithAction);
                CheckShapeTypeAfterHyperLinkAction(nodeWithAction);
            }
            else if (curChange.Type == ChangeType.Inserted)
            {
                DeleteHyperLinkTypeChangedText(nodeWithAction);
                DeleteChangeType(nodeWithAction);
                CheckShapeTypeAfterHyperLinkAction(nodeWithAction);
            }
            else if (curChange.Type == ChangeType.StyleChanged)
            {
                if (nodeWithAction is ComparisonShape shape)
                {
                    ChangeHyperLinksWithUpdate(shape.Hyperlinks, ComparisonAction.Accept);
                    AcceptRejectChangeForMember(shape.Style.GroupInfo, (shape.Parent as ComparisonNodeBase),
                        ComparisonAction.Accept);
                }

                DeleteHyperLinkTypeChangedText(nodeWithAction);
                DeleteChangeType(nodeWithAction);
                CheckShapeTypeAfterHyperLinkAction(nodeWithAction);
            }
        }

        private static void RemoveConnectorForShape(IComparisonNode2 nodeWithAction)
        {
            if (nodeWithAction is IDrawingShape shape)
            {
                if (shape.Style.OneD)
                {
                    return;
                }

                if (shape.ConnectorsFriend.AllConnectors.Count > 0)
                {
                    ComparisonNodeBase page = shape.Parent as ComparisonNodeBase;
                    List<long> connectorIds = new List<long>();
                    foreach (IConnectionInfo connect in page.Connects)
                    {
                        if (connect.ToSheet == shape.Id)
                        {
                            connectorIds.Add(connect.FromSheet);
                        }
                    }

                    foreach (long connectorId in connectorIds)
                    {
                        foreach (IDrawingShape connectorShape in page.Shapes)
                        {
                            if (connectorShape.Id == connectorId)
                            {
                                connectorShape.StatusForUpdate = "delete";
                                DeleteChangeType(connectorShape);
                            }
                        }
                    }
                }
            }
        }

        private static void DeleteTextInParagraph(IComparisonNode2 nodeWithAction)
        {
            if (nodeWithAction is ITextNode)
            {
                (nodeWithAction as ITextNode).Text = "";
            }
        }

        private static void DeleteChangeType(IComparisonNode2 node)
        {
            node.StyleChangeInfo = new StyleChangeInfo[0];
            node.Type = ChangeType.NotModified;
        }

        private static void CheckShapeTypeAfterHyperLinkAction(IComparisonNode2 node)
        {
            if (node is ComparisonElement == false)
            {
                return;
            }

            IDrawingShape comparisonShape = (node as ComparisonElement).VirtualParent as IDrawingShape;
            if (comparisonShape.StyleChangeInfo.Length != 0)
            {
                return;
            }

            if (comparisonShape.Hyperlinks != null && comparisonShape.Hyperlinks.TrueForAll(link => link.Type == ChangeType.NotModified))
            {
                comparisonShape.Type = ChangeType.NotModified;
            }
        }

        private static void DeleteHyperLinkTypeChangedText(IComparisonNode2 node)
        {
            if ((node is ComparisonElement) == false)
            {
                return;
            }

            ComparisonElement tempHyperLink = node as ComparisonElement;
            DeleteDesriptionWithHyperLink(tempHyperLink);
        }

        private static void DeleteDesriptionWithHyperLink(ComparisonElement link)
        {
            link.Description = link.Description.Replace("<Inserted>", "");
            link.Description = link.Description.Replace("<Deleted>", "");
            link.Description = link.Description.Replace("<StyleChanged>", "");
        }

        private static void DeleteHyperLinkWithShape(IComparisonNode2 node)
        {
            if ((node is ComparisonElement) == false)
            {
                return;
            }

            ComparisonElement link = node as ComparisonElement;
            IDrawingShape parent = link.Type.Equals(ChangeType.Deleted)
                ? (link.VirtualParent as IDrawingShape)
                : (link.Parent as IDrawingShape);
            parent.Hyperlinks.Remove(link);
        }

        private void RejectChange(ChangeInfo curChange)
        {
            IComparisonNode2 nodeWithAction = this._listOfNodes[curChange.Id];
            if (curChange.Type == ChangeType.Deleted)
            {
                DeleteHyperLinkTypeChangedText(nodeWithAction);
                DeleteChangeType(nodeWithAction);
                CheckShapeTypeAfterHyperLinkAction(nodeWithAction);
            }
            else if (curChange.Type == ChangeType.Inserted)
            {
                if (!(nodeWithAction is ITextNode))
                {
                    nodeWithAction.StatusForUpdate = "delete";
                }

                if (!_settings.DetalisationLevel.Equals(DetalisationLevel.High))
                {
                    RemoveConnectorForShape(nodeWithAction);
                }

                DeleteHyperLinkWithShape(nodeWithAction);
                DeleteTextInParagraph(nodeWithAction);
                DeleteChangeType(nodeWithAction);
                CheckShapeTypeAfterHyperLinkAction(nodeWithAction);
            }
            else if (curChange.Type == ChangeType.StyleChanged)
            {
                DeleteHyperLinkTypeChangedText(nodeWithAction);
                RejectChanged(nodeWithAction);
                DeleteChangeType(nodeWithAction);
                CheckShapeTypeAfterHyperLinkAction(nodeWithAction);
            }
        }

        private void RejectChanged(IComparisonNode2 Node)
        {
            ComparisonStyle2 comparisonStyle = null;
            if (Node is ITextNode)
            {
                comparisonStyle = (Node as ITextNode).Style;
            }

            if (Node is IDrawingShape)
            {
                comparisonStyle = (Node as IDrawingShape).Style;
                ChangeHyperLinksWithUpdate((Node as ComparisonShape).Hyperlinks, ComparisonAction.Reject);
                this.RejectGroupBelonging(Node as IDrawingShape);
            }

            if (Node is ComparisonNodeBase)
            {
                comparisonStyle = (Node as ComparisonNodeBase).Style;
            }

            if (comparisonStyle == null)
            {
                return;
            }

            foreach (StyleChangeInfo change in Node.StyleChangeInfo)
            {
                PropertyInfo propertyInfo = comparisonStyle.GetType().GetProperty(change.PropertyName);
                propertyInfo.SetValue(comparisonStyle, change.OldValue, null);
            }
        }

        private void RejectGroupBelonging(IDrawingShape comparisonShape)
        {
            foreach (StyleChangeInfo change in comparisonShape.StyleChangeInfo)
            {
                if (!change.PropertyName.Equals("GroupInfo"))
                {
                    continue;
                }

                this.RehjctHeadGroupInPage(comparisonShape.Parent as ComparisonNodeBase, change.OldValue as ShapeGroupInfo,
                    change.NewValue as ShapeGroupInfo);
            }
        }

        private void RehjctHeadGroupInPage(ComparisonNodeBase comparisonPage, ShapeGroupInfo oldGroup,
            ShapeGroupInfo newGroup)
        {
            if (newGroup == null)
            {
                if (oldGroup != null)
                {
                    comparisonPage.GroupsCollection.Insert(0, oldGroup);
                }
            }
            else
            {
                ShapeGroupInfo headGroup = newGroup.GetHeadGroup();
                if (headGroup == null)
                {
                    comparisonPage.GroupsCollection.Remove(newGroup);
                    if (oldGroup != null)
                    {
                        comparisonPage.GroupsCollection.Insert(0, oldGroup);
                    }
                }
                else
                {
                    headGroup.GetGroupsCollection().Remove(newGroup);
                    if (oldGroup != null)
                    {
                        headGroup.GetGroupsCollection().Insert(0, oldGroup);
                    }
                }
            }

            AcceptRejectChangeForMember(oldGroup, comparisonPage, ComparisonAction.Reject);
        }

        private static void ChangeShapeInGroup(IDrawingShape newShape, ComparisonAction type)
        {
            List<StyleChangeInfo> newChangeInfos;
            if (type.Equals(ComparisonAction.Accept) && newShape.StyleChangeInfo.Length != 0)
            {
                List<StyleChangeInfo> change = new List<StyleChangeInfo>(newShape.StyleChangeInfo);
                change.RemoveAll(info => info.PropertyName.Equals("GroupInfo"));
                if (change.Count > 0)
                {
                    newShape.StyleChangeInfo = change.ToArray();
                }
                else
                {
                    if (newShape.Type.Equals(ChangeType.StyleChanged))
                    {
                        DeleteChangeType(newShape);
                    }
                    else
                    {
                        newShape.StyleChangeInfo = new StyleChangeInfo[0];
                    }
                }
            }
            else if (type.Equals(ComparisonAction.Reject) && newShape.StyleChangeInfo.Length != 0)
            {
                newChangeInfos = new List<StyleChangeInfo>(newShape.StyleChangeInfo);
                foreach (StyleChangeInfo info in newChangeInfos)
                {
                    if (info.PropertyName.Equals("GroupInfo"))
                    {
                        newShape.Style.GroupInfo = info.OldValue as ShapeGroupInfo;
                    }
                }

                newChangeInfos.RemoveAll(info => info.PropertyName.Equals("GroupInfo"));
                if (newChangeInfos.Count > 0)
                {
                    newShape.StyleChangeInfo = newChangeInfos.ToArray();
                }
                else
                {
                    if (newShape.Type.Equals(ChangeType.StyleChanged))
                    {
                        DeleteChangeType(newShape);
                    }
                    else
                    {
                        newShape.StyleChangeInfo = new StyleChangeInfo[0];
                    }
                }
            }
        }

        private void AcceptRejectChangeForMember(ShapeGroupInfo oldGroup,
            ComparisonNodeBase comparisonPage, ComparisonAction type)
        {
            if (oldGroup != null)
            {
                if (oldGroup.GetGroupsCollection().Count > 0)
                {
                    foreach (ShapeGroupInfo item in oldGroup.GetGroupsCollection())
                    {
                        this.AcceptRejectChangeForMember(item, comparisonPage, type);
                    }
                }

                foreach (IDrawingShape comparisonShape in oldGroup.GetShapesCollection())
                {
                    if (comparisonShape.StatusForUpdate == "delete")
                    {
                        continue;
                    }

                    foreach (IDrawingShape page in comparisonPage.Shapes)
                    {
                        if (comparisonShape.Id != page.Id)
                        {
                            continue;
                        }

                        ChangeShapeInGroup(page, type);
                        break;
                    }
                }
            }
        }

        private static void ChangeHyperLinksWithUpdate(List<ComparisonElement> hyperlinks, ComparisonAction action)
        {
            ChangeType tempType;
            ChangeType anoterType;
            if (action == ComparisonAction.Accept)
            {
                tempType = ChangeType.Deleted;
                anoterType = ChangeType.Inserted;
            }
            else
            {
                if (action != ComparisonAction.Reject)
                {
                    return;
                }

                anoterType = ChangeType.Deleted;
                tempType = ChangeType.Inserted;
            }

            List<ComparisonElement> hlForDelete = new List<ComparisonElement>();
            hyperlinks?.ForEach((hl) =>
            {
                if (hl.Type.Equals(tempType))
                {
                    hlForDelete.Add(hl);
                }

                if (hl.Type.Equals(anoterType) == false)
                {
                    return;
                }

                if (tempType.Equals(ChangeType.Inserted))
                {
                    hl.Type = ChangeType.NotModified;
                }
            });
            hlForDelete.ForEach((del) => { del.Type = ChangeType.Inserted; });
        }

        #endregion
    }
}
