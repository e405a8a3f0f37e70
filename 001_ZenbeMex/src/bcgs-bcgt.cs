/// <summary>
/// Holds small node, exception and context types for the document model, plus ControlTracker, which
/// links document nodes to control nodes. ControlTracker maps each target node to its ControlNode.
/// It stores the control nodes themselves as children of a document owned by a DocumentBuilder that
/// is created on first use. CloneTree copies matching controls onto the clones it makes,
/// RemoveOrphans drops controls whose targets are no longer attached, and the static lookups walk
/// up a node's parents to find the nearest control of a given kind. ShadingConverter reduces a
/// shading to one color, blending foreground and background for patterned textures.
/// </summary>
internal sealed class LineStyle3 : ElementNode3 {
    private double weight;
    /// <summary>
    /// New styles start enabled and visible, with zero weight.
    /// </summary>
    private bool enabled = true;
    private bool visible = true;
    private ColorValue2 color = new ColorValue2(1, 255, 255, 255);
    public LineStyle3() {
    }
    internal override NodeKind3 Kind() {
        return NodeKind3.LineStyle;
    }
    /// <summary>
    /// Two styles are equal when the base comparison succeeds and their visibility and weight
    /// match; weight is compared through MathUtil.AreEqual rather than ==. Color and the enabled
    /// flag play no part in equality.
    /// </summary>
    public override bool Equals(object obj) {
        if (!base.Equals(obj)) {
            return false;
        }
        LineStyle3 other = (LineStyle3)obj;
        return other.Visible() == Visible() && MathUtil.AreEqual(other.Weight(), Weight());
    }
    public override int GetHashCode() {
        // Combines the base hash with weight and visibility, the same fields Equals checks beyond
        // the base.
        return base.GetHashCode() ^ Weight().GetHashCode() ^ Visible().GetHashCode();
    }
    internal bool Visible() {
        return visible;
    }
    internal void Visible(bool value) {
        visible = value;
    }
    internal double Weight() {
        return weight;
    }
    internal void Weight(double value) {
        weight = value;
    }
    internal bool Enabled() {
        return enabled;
    }
    internal void Enabled(bool value) {
        enabled = value;
    }
    internal ColorValue2 Color() {
        return color;
    }
    internal void Color(ColorValue2 value) {
        color = value;
    }
}
/// <summary>
/// Serializable exception; the protected constructor lets the runtime rebuild it from
/// SerializationInfo.
/// </summary>
[System.Serializable]
internal sealed class ProcessingException2 : AppException {
    public ProcessingException2() {
    }
    public ProcessingException2(string message) : base(message) {
    }
    public ProcessingException2(string message, System.Exception innerException) : base(message, innerException) {
    }
    protected ProcessingException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
/// <summary>
/// Structured-tag node whose only own behavior is to report the Equation tag type.
/// </summary>
internal sealed class EquationControl : SdtNodeBase {
    public EquationControl() {
    }
    internal override ZenbeMex.Markup.SdtType GetSdtType() {
        return ZenbeMex.Markup.SdtType.Equation;
    }
}
internal sealed partial class ControlTracker {
    /// <summary>
    /// Created by HostDocument when the first control is registered. A null builder therefore means
    /// no control has been added yet, and RemoveOrphans relies on that.
    /// </summary>
    private ZenbeMex.DocumentBuilder builder;
    /// <summary>
    /// Keyed by target node; registering another control for the same target replaces the earlier
    /// entry.
    /// </summary>
    private System.Collections.Generic.IDictionary<ZenbeMex.Node, ControlNode> controls;
    public ControlTracker() {
    }
    /// <summary>
    /// Uses an existing mapping first and falls back to ResolveUnmappedNode only when
    /// FindMappedNode returns null.
    /// </summary>
    internal ZenbeMex.Node ResolveNode(ZenbeMex.Node node) {
        ZenbeMex.Node mapped = this.FindMappedNode(node);
        if (mapped != null) {
            return mapped;
        }
        return ResolveUnmappedNode(node);
    }
    /// <summary>
    /// Indexes the control by its current target, so SetTarget must already have been called.
    /// </summary>
    private void Register(ControlNode control) {
        HostDocument.AppendChild<ControlNode>(control);
        controls[control.GetTarget()] = control;
    }
    internal ZenbeMex.Node CloneTree(ZenbeMex.Node node, bool deep, NodeRangeMover mover) {
        return this.CloneTreeCore(node, deep, true, mover);
    }
    /// <summary>
    /// Clones node shallowly, then reports the original/clone pair to mover if one is given, so
    /// pairs are reported from the root downward. When deep is set, composite children are cloned
    /// recursively and appended without checks. For composite nodes with withControls set, the
    /// control resolved for the original is cloned deeply with withControls false, so controls
    /// inside that copy are not copied again. The copy is then pointed at the new clone and
    /// registered. Leaf nodes never get controls copied.
    /// </summary>
    private ZenbeMex.Node CloneTreeCore(ZenbeMex.Node node, bool deep, bool withControls, NodeRangeMover mover) {
        ZenbeMex.Node clone = node.Clone(false);
        if (mover != null) {
            mover.ReplaceNode(node, clone);
        }
        ZenbeMex.Node child, controlNode;
        ControlNode control;
        if (deep && node.IsComposite) {
            ZenbeMex.CompositeNode compositeClone = (ZenbeMex.CompositeNode)clone;
            for (child = ((ZenbeMex.CompositeNode)node).FirstChild; child != null; child = child.NextSibling) {
                compositeClone.AppendChildUnchecked(this.CloneTreeCore(child, true, withControls, mover));
            }
        }
        if (withControls && node.IsComposite) {
            controlNode = this.ResolveNode(node);
            if (controlNode != null) {
                control = (ControlNode)this.CloneTreeCore(controlNode, true, false, mover);
                control.SetTarget(clone);
                this.Register(control);
            }
        }
        return clone;
    }
    /// <summary>
    /// Returns a target only when node itself is a control; ancestors are not searched.
    /// </summary>
    internal static ZenbeMex.Node GetControlId(ZenbeMex.Node node) {
        ControlNode control = AsControl(node);
        if (control == null) {
            return null;
        }
        return control.GetTarget();
    }
    /// <summary>
    /// Clears the target of the nearest ControlNode ancestor; does nothing if there is none.
    /// </summary>
    internal static void ClearAncestorControl(ZenbeMex.Node node) {
        ControlNode control = (ControlNode)node.GetAncestor(typeof(ControlNode));
        if (control != null) {
            control.ClearTarget();
        }
    }
    /// <summary>
    /// Both insert methods delegate to AddControl and differ only in the flag they pass.
    /// </summary>
    internal void InsertControl(ZenbeMex.Node node) {
        this.AddControl(node, true);
    }
    internal void InsertControlDetached(ZenbeMex.Node node) {
        this.AddControl(node, false);
    }
    /// <summary>
    /// Removes each control in the host document whose target is no longer attached. It returns at
    /// once when no builder exists, so HostDocument is never called just to scan an empty document.
    /// </summary>
    internal void RemoveOrphans() {
        if (builder == null) {
            return;
        }
        {
            ZenbeMex.Node current = HostDocument.FirstChild;
            ZenbeMex.Node next;
            for (; current != null; current = next) {
                // Read the sibling before any removal, because a removed node no longer links to
                // the rest of the list.
                next = current.NextSibling;
                ControlNode control = AsControl(current);
                if (control != null && !control.GetTarget().IsAttached()) {
                    this.RemoveControl(control, true);
                }
            }
        }
    }
    private void RemoveControl(ControlNode control, bool clearTarget) {
        if (clearTarget) {
            control.ClearTarget();
        }
        control.Remove();
        controls.Remove(control.GetTarget());
    }
    /// <summary>
    /// Finds the nearest Formatting control at or above node and reads its axis; the cast assumes
    /// controls of this kind are AxisControlNode.
    /// </summary>
    internal static ChartAxisBase GetFormatting(ZenbeMex.Node node) {
        ControlNode control = FindControl(node, ControlKind.Formatting);
        if (control == null) {
            return null;
        }
        return ((AxisControlNode)control).GetAxis();
    }
    internal static ChartAxisBase GetPropertyData(ZenbeMex.Node node) {
        ControlNode control = FindControl(node, ControlKind.PropertyData);
        if (control == null) {
            return null;
        }
        return ((AxisControlNode)control).GetAxis();
    }
    internal static ZenbeMex.Drawing.Charts.ChartSeries GetChartSeries(ZenbeMex.Node node) {
        ControlNode control = FindControl(node, ControlKind.ChartSeries);
        if (control == null) {
            return null;
        }
        return ((SeriesControlNode)control).GetSeries();
    }
    /// <summary>
    /// Returns the target of the nearest Control ancestor, not the control node itself;
    /// FindRootControl does the same for RootControl.
    /// </summary>
    internal static ZenbeMex.Node FindControlNode(ZenbeMex.Node node) {
        return FindTarget(node, ControlKind.Control);
    }
    internal static ZenbeMex.Node FindRootControl(ZenbeMex.Node node) {
        return FindTarget(node, ControlKind.RootControl);
    }
    internal static ZenbeMex.Markup.StructuredDocumentTag GetStructuredTag(ZenbeMex.Node node) {
        ZenbeMex.Node control = FindControl(node, ControlKind.StructuredTag);
        if (control == null) {
            return null;
        }
        return ((SdtControlNode)control).GetTag();
    }
    /// <summary>
    /// True when node or any ancestor is a Marker control.
    /// </summary>
    internal static bool HasControl(ZenbeMex.Node node) {
        return FindControl(node, ControlKind.Marker) != null;
    }
    private static ZenbeMex.Node FindTarget(ZenbeMex.Node node, ControlKind kind) {
        ControlNode control = FindControl(node, kind);
        if (control == null) {
            return null;
        }
        return control.GetTarget();
    }
    /// <summary>
    /// Starts at node itself and follows ParentNode, stepping over controls of other kinds; returns
    /// null once it passes the root.
    /// </summary>
    private static ControlNode FindControl(ZenbeMex.Node node, ControlKind kind) {
        for (; node != null; node = node.ParentNode) {
            ControlNode control = AsControl(node);
            if (control != null && control.GetKind() == kind) {
                return control;
            }
        }
        return null;
    }
    /// <summary>
    /// Only System-type nodes are tested as controls; every other node yields null.
    /// </summary>
    private static ControlNode AsControl(ZenbeMex.Node node) {
        if (node.NodeType != ZenbeMex.NodeType.System) {
            return null;
        }
        return node as ControlNode;
    }
    /// <summary>
    /// Starts from the nearest System ancestor, so node itself is skipped. It keeps climbing past
    /// System nodes that are not ControlNode until it finds a control or passes the root, and marks
    /// only that first control as edited.
    /// </summary>
    internal static void MarkAncestorEdited(ZenbeMex.Node node) {
        ControlNode control;
        do {
            node = node.GetAncestor(ZenbeMex.NodeType.System);
            control = node as ControlNode;
        } while (node != null && control == null);
        if (control != null) {
            control.SetEdited(true);
        }
    }
    internal ZenbeMex.DocumentBuilder Builder() {
        return builder;
    }
    private ZenbeMex.Document HostDocument {
        get {
            if (builder == null) {
                builder = new ZenbeMex.DocumentBuilder();
            }
            return builder.Document;
        }
    }
    /// <summary>
    /// Creates the map on its first call.
    /// </summary>
    private System.Collections.Generic.IDictionary<ZenbeMex.Node, ControlNode> GetControlMap() {
        if (controls == null) {
            controls = new System.Collections.Generic.Dictionary<ZenbeMex.Node, ControlNode>();
        }
        return controls;
    }
}
internal static class ShadingConverter {
    /// <summary>
    /// Adds a color only when a shading is present and set; otherwise the builder is left
    /// untouched.
    /// </summary>
    internal static void ApplyShading(ZenbeMex.Shading shading, AttributeBuilder builder) {
        if (shading != null && shading.IsSet()) {
            builder.AddColor(StringTable2.Lookup(-2076939467), GetEffectiveColor(shading));
        }
    }
    /// <summary>
    /// No texture or a nil texture yields the background color, and a solid texture yields the
    /// foreground. Any other pattern blends foreground with background by the texture's ratio,
    /// using white when the background is automatic.
    /// </summary>
    private static ColorValue2 GetEffectiveColor(ZenbeMex.Shading shading) {
        ZenbeMex.TextureIndex texture = shading.Texture;
        switch (texture) {
        case ZenbeMex.TextureIndex.TextureNone:
        case ZenbeMex.TextureIndex.TextureNil:
            return shading.GetBackgroundColorValue();
        case ZenbeMex.TextureIndex.TextureSolid:
            return shading.GetForegroundColorValue();
        }
        double ratio = DocumentHelpers.GetTextureRatio(shading.Texture);
        ColorValue2 background = shading.GetBackgroundColorValue().IsAuto() ? ColorValue2.White : shading.GetBackgroundColorValue();
        return DocumentHelpers.BlendColors(shading.GetForegroundColorValue(), background, ratio);
    }
}
/// <summary>
/// Wraps a resource and by default reports itself as neither locked nor hidden; subclasses can
/// override both checks.
/// </summary>
internal class ContextBase2 {
    private readonly IEmbeddedResource resource;
    public ContextBase2(IEmbeddedResource resource) {
        this.resource = resource;
    }
    public IEmbeddedResource Context() {
        return resource;
    }
    public virtual bool IsLocked() {
        return false;
    }
    public virtual bool IsHidden() {
        return false;
    }
}
