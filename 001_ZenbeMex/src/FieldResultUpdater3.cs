internal sealed partial class FieldResultUpdater3 : IMergeVisitor, INodeReplacer {
    /// <summary>
    /// The field whose result runs are copied. Its type also decides whether drop-down fields are
    /// queued.
    /// </summary>
    private readonly ZenbeMex.Fields.Field sourceField;
    private readonly INodeHandler nodeHandler;
    /// <summary>
    /// Keys are the field starts that receive results, and values are the starts they are copied
    /// from. While this stays null, UpdateResults does nothing.
    /// </summary>
    private System.Collections.Generic.Dictionary<ZenbeMex.Fields.FieldStart, ZenbeMex.Fields.FieldStart> pendingResults;
    /// <summary>
    /// Replacement nodes of form drop-down fields. The list is created on the first AddDropDown,
    /// and each entry is cast to FieldStart when processed.
    /// </summary>
    private System.Collections.Generic.List<ZenbeMex.Node> pendingDropDowns;
    internal FieldResultUpdater3(ZenbeMex.Fields.Field field) : this(field, null) {
    }
    internal FieldResultUpdater3(ZenbeMex.Fields.Field field, INodeHandler handler) {
        sourceField = field;
        nodeHandler = handler;
    }
    /// <summary>
    /// Only queues work, and nothing in the tree changes until Merge runs. Nodes other than field
    /// starts are ignored, and so are field starts marked as delete revisions.
    /// </summary>
    void INodeReplacer.Replace(ZenbeMex.Node oldNode, ZenbeMex.Node newNode) {
        if (oldNode.NodeType != ZenbeMex.NodeType.FieldStart) {
            return;
        }
        ZenbeMex.Fields.FieldStart start = (ZenbeMex.Fields.FieldStart)oldNode;
        if (start.IsDeleteRevision) {
            return;
        }
        // A drop-down is queued by its new node unless the source field is a TOC. Under a TOC it
        // falls through and gets no update.
        if (start.FieldType == ZenbeMex.Fields.FieldType.FieldFormDropDown) {
            if (sourceField.Type != ZenbeMex.Fields.FieldType.FieldTOC) {
                this.AddDropDown(newNode);
                return;
            }
        } else if (FieldHelper.IsResultField(start.FieldType)) {
            this.AddResult(start, (ZenbeMex.Fields.FieldStart)newNode);
        }
    }
    private void AddDropDown(ZenbeMex.Node node) {
        if (!HasDropDowns()) {
            pendingDropDowns = new System.Collections.Generic.List<ZenbeMex.Node>();
        }
        pendingDropDowns.Add(node);
    }
    /// <summary>
    /// Drop-downs are handled first, then results. Both ranges are unused, because the work comes
    /// from the queues that Replace filled.
    /// </summary>
    void IMergeVisitor.Merge(NodeRange source, NodeRange target) {
        this.UpdateDropDowns();
        this.UpdateResults();
    }
    private void UpdateDropDowns() {
        if (!HasDropDowns()) {
            return;
        }
        foreach (ZenbeMex.Fields.FieldStart start in pendingDropDowns) {
            // Nodes removed from the tree after being queued are skipped.
            if (!IsRemoved(start)) {
                UpdateDropDown(start);
            }
        }
    }
    /// <summary>
    /// Moves a builder to the field start and rewrites the visible text from the form field's
    /// Result. A start with no form field is left unchanged.
    /// </summary>
    private static void UpdateDropDown(ZenbeMex.Fields.FieldStart start) {
        ZenbeMex.Fields.FormField formField = start.GetFormField();
        if (formField == null) {
            return;
        }
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(start.GetDocument());
        builder.MoveTo(start);
        BidiFieldWriter.WriteText(builder, formField.Result, false);
    }
    private void UpdateResults() {
        if (!HasResults()) {
            return;
        }
        foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.Fields.FieldStart, ZenbeMex.Fields.FieldStart> pair in pendingResults) {
            ZenbeMex.Fields.FieldStart target = pair.Key;
            if (!IsRemoved(target)) {
                ZenbeMex.Fields.FieldStart source = pair.Value;
                this.CopyResult(source, target);
            }
        }
    }
    /// <summary>
    /// Each result run of the source, as found through the source field, goes to the optional
    /// handler and is then appended to the target's result.
    /// </summary>
    private void CopyResult(ZenbeMex.Fields.FieldStart source, ZenbeMex.Fields.FieldStart target) {
        foreach (ZenbeMex.Run run in FieldHelper.GetResultRuns(source, sourceField)) {
            if (nodeHandler != null) {
                nodeHandler.Handle(run);
            }
            target.AppendResultNode(run);
        }
    }
    private static bool IsRemoved(ZenbeMex.Node node) {
        return node.IsRemoved();
    }
    private bool HasDropDowns() {
        return pendingDropDowns != null;
    }
    private bool HasResults() {
        return pendingResults != null;
    }
}
