/*
 * Builds a tree of layers and paths while shapes and text are visited. Per-shape state is kept in
 * currentPage and currentShape, and nested layers in layerStack. Process either starts a new
 * shape, which ends the previous one and passes a new onr to the section format's cdyc, or only
 * tracks the shape; EndShape ends with the argument-less cdyc. Appended paths go to the top of
 * layerStack, or to GetCurrentLayer when it is empty, and PushPath makes a path the new top.
 * cachedPath lets a block restored by RestoreBlock be reused by ApplySpec.
 */
using System.Collections.Generic;

internal abstract class LayoutBuilderBase2
{
    #region "Interfaces" methods
    public abstract NodeLayout GetCurrentLayer();

    public void AddItem(IElementNode item)
    {
        vrq itemPath = new vrq();
        // The item gets the next context id before its djtf value is copied into the new vrq, and
        // the vrq is then appended to the top layer.
        item.djsy(this.context.NextId());
        itemPath.axpg().djhr(item.djtf());
        this.AppendPath((NodeBase)itemPath);
    }
    #endregion

    protected abstract NodeLayout CreateLayer(ICommentNode vclShape);
    #region inner logic
    internal void PushState()
    {
        // When ejuq is true, the open shape is ended first and a RecordFactory.ajif node is passed
        // instead of the default node.
        if (this.context.GetRenderContext().ejuq())
        {
            this.EndShape();
            this.context.GetSectionFormat().cdyc(RecordFactory.ajif());
        }
        else
        {
            this.context.GetSectionFormat().cdyc(this.CreateDefaultNode());
        }
    }

    internal void PopState()
    {
        // In the ejuq case, the cdye entry must be an aqh or the cast throws. It gets an alc built
        // from an idGenerator value and the page size. The final argument-less cdyc runs in both
        // cases.
        if (this.context.GetRenderContext().ejuq())
        {
            this.EndShape();
            aqh shape = (aqh)this.context.GetSectionFormat().cdye();
            shape.aetm(
                new alc(this.idGenerator.ejfk((DrawingElement)shape), this.context.GetPageSize()));
        }
        this.context.GetSectionFormat().cdyc();
    }

    protected abstract bool CanHandle(ICommentNode vclShape);
    #endregion

    protected LayoutBuilderBase2(LayoutState odmlDocument, NodeLayout initialBrushPath)
    {
        this.rootLayer = initialBrushPath;
        this.context = odmlDocument;
        this.idGenerator = new BoundsCalculator();
    }

    protected readonly LayoutState context;

    internal void Process(ICommentNode vclShape)
    {
        // Drops any cached text path, so ApplySpec cannot reuse it across shapes.
        this.ClearCachedPath();
        if (this.CanHandle(vclShape))
        {
            this.StartShape(vclShape);
        }
        else
        {
            this.TrackShape(vclShape);
        }
    }

    #region Privates
    internal IRangeSource BuildObject(IStructureNode vclGeometry)
    {
        this.ClearCachedPath();
        return RecordFactory.ajif(vclGeometry, this.CreateLayer((ICommentNode)vclGeometry), this.context);
    }

    internal void RestoreBlock()
    {
        // layerStack must be non-empty with a bzm on top, or Peek or the cast throws. The block is
        // cached for ApplySpec and then popped.
        this.cachedPath = (bzm)this.layerStack.Peek();
        this.PopLayer();
    }

    private void StartShape(ICommentNode vclShape)
    {
        // The previous shape is closed before the new page is passed to cdyc below.
        this.EndShape();

        string shapeNameLocal = CodePageMap.exwh(vclShape.ajmb());
        // The page name is empty when ejuo is true, but the local name is still used below for the
        // bbn check.
        this.currentPage = new onr(this.context.GetRenderContext().ejuo() ? string.Empty : shapeNameLocal,
            this.context.NextId());

        IRecord usedPathManager = new vxy(this.currentPage.ddyc());
        // A bbn wrapper is added only when ejuo is true, the shape is not a wrz, and its name
        // differs exactly from ejup; the vxy record then sits inside it.
        if (this.context.GetRenderContext().ejuo() && !(vclShape is wrz))
        {
            if (!TextUtilities.EqualsExact(shapeNameLocal, this.context.GetRenderContext().ejup()))
            {
                bbn controlPathManager = new bbn(shapeNameLocal);
                controlPathManager.cndi(usedPathManager);
                usedPathManager = controlPathManager;
            }
        }

        this.CreateLayer(vclShape)
            .cndi(usedPathManager);

        this.currentShape = vclShape;
        this.context.GetSectionFormat().cdyc((Drawable)this.currentPage);
    }

    internal void ApplySpec(ITextNode vclTextData)
    {
        // Reuse happens only when RestoreBlock has set cachedPath and no Process, BuildObject,
        // AppendPath or ApplyNode call has cleared it since.
        if (this.IsSameText(vclTextData))
        {
            this.lastTextData.eutc(this.lastTextData.eysu());
            vclTextData.eutc(this.lastTextData.eutg());
            this.PushPath((NodeBase)this.cachedPath, (Element4)vclTextData);
        }
        else
        {
            // A new text path is built from eutc and eutf and given eutd through anrm only when
            // eutc is true. It is then appended and pushed as the new top layer.
            bzm vgcText = new bzm(vclTextData.eutc(), vclTextData.eutf());
            if (vclTextData.eutc())
            {
                vgcText.anrm(vclTextData.eutd());
            }

            this.AppendPath((NodeBase)vgcText);
            this.PushPath((NodeBase)vgcText, (Element4)vclTextData);

            this.lastTextData = vclTextData;
        }
    }

    internal void OnEnterNode()
    {
    }

    internal void OnLeaveNode()
    {
    }

    private void TrackShape(ICommentNode vclShape)
    {
        // An ignorable shape replaces currentShape only when none is set yet.
        if (this.currentShape == null || !IsIgnorable(vclShape))
        {
            this.currentShape = vclShape;
        }
    }

    private static bool IsIgnorable(ICommentNode vclShape)
    {
        // A shape is ignorable when its ajku value is blank or ans.adzt accepts its ajla value.
        return TextUtilities.IsBlank(vclShape.ajku()) || ans.adzt(vclShape.ajla());
    }

    private void AppendPath(NodeBase path)
    {
        // The target is the innermost pushed layer, or GetCurrentLayer when the stack is empty.
        this.ClearCachedPath();
        (this.layerStack.Count > 0 ? this.layerStack.Peek() : this.GetCurrentLayer()).cndi((IRecord)path);
    }

    internal void EndLayer()
    {
        this.PopLayer();
    }

    private void PopLayer()
    {
        this.layerStack.Pop();
    }

    private void PushPath(NodeBase path, Element4 vclMathArtLayoutTextData)
    {
        // Ends the current shape, gives the text data the next id, and copies that id into the
        // path before pushing it.
        this.EndShape();
        vclMathArtLayoutTextData.eyst(this.context.NextId());
        path.axpg().djhr(vclMathArtLayoutTextData.eysu());
        this.layerStack.Push((NodeLayout)path);
    }

    internal void ApplyNode(Element4 vclMathArtLayoutTextData)
    {
        this.ClearCachedPath();
        VisitableNode textPath = new VisitableNode();
        this.AppendPath((NodeBase)textPath);
        this.PushPath((NodeBase)textPath, vclMathArtLayoutTextData);
    }

    internal void EndShape()
    {
        // Once currentPage is null, repeated calls do nothing, so the argument-less cdyc runs once
        // per started page.
        if (this.currentPage == null)
        {
            return;
        }

        this.context.GetSectionFormat().cdyc();
        this.currentPage = null;

        this.currentShape = null;
    }

    internal Drawable CreateDefaultNode()
    {
        return new twp(this.context, this.GetCurrentLayer(), string.Empty).bkpa();
    }

    protected bool NeedsRebuild(ICommentNode vclShape)
    {
        // Returns true when no page or shape is open. Otherwise it is true only for a shape whose
        // ajmb differs from the current one and that is not ignorable.
        if (this.currentPage == null || this.currentShape == null)
        {
            return true;
        }

        return this.currentShape.ajmb() != vclShape.ajmb() &&
            !IsIgnorable(vclShape);
    }

    private void ClearCachedPath()
    {
        this.cachedPath = null;
    }

    private bool IsSameText(ITextNode vclTextData)
    {
        // A missing lastTextData or cachedPath means no match; all three fields are compared
        // ordinally.
        return !(this.lastTextData == null || this.cachedPath == null) &&
            string.Equals(this.lastTextData.eutd(), vclTextData.eutd(), System.StringComparison.Ordinal) &&
            this.lastTextData.eutc() == vclTextData.eutc() &&
            string.Equals(this.lastTextData.eutf(), vclTextData.eutf(), System.StringComparison.Ordinal);
    }

    protected readonly Stack<NodeLayout> layerStack = new Stack<NodeLayout>();
    protected onr currentPage;
    protected ICommentNode currentShape;
    private ITextNode lastTextData;
    private bzm cachedPath;

    #endregion

    #region "Fields"

    protected readonly NodeLayout rootLayer;

    protected readonly BoundsCalculator idGenerator;
    #endregion
}
