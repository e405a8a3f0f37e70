/*
 * Collects references to the parts of a drawing: views, settings, styles, tables, child nodes and
 * three lists of links, refs and blocks. Two ways of combining containers differ only in which
 * side wins for the single-valued parts. MergeFrom lets the other container's non-null parts
 * overwrite this one's. FillFrom fills only this container's empty slots. Both append the other
 * container's list items that are not already present, in their original order.
 */
using System;
using System.Collections.Generic;

internal sealed class EntityContainer {
    private NamedValueRecord mainView;
    private TextHolder2 settings;
    private ResourceKeyLabel bounds;
    private TextRecord9 transform;
    private NamedBlobRecord style;
    /// <summary>
    /// Unlike the three lists below, this starts null and is shared by reference when assigned or
    /// merged, not copied.
    /// </summary>
    private List<ColorSource> childNodes;
    private AttributeBase pen;
    private ColorPalette8 layerTable;
    private List<HandleObject2> links;
    private List<NamedEntry2> refs;
    private List<TimedStyleBase> blocks;
    private TextHolder lineType;
    private abih brush;
    private LongValueRecord clip;
    private SampleBuffer3 textStyle;
    private SamplingSettings viewport;
    private MeshDataHolder camera;
    private ParameterBlock hatch;
    private FormatRecord label;
    /// <summary>
    /// The three lists get empty instances and have private setters, so the merge loops can
    /// enumerate them without null checks; every other part starts null.
    /// </summary>
    internal EntityContainer() {
        SetChildNodes(null);
        SetTransform(null);
        SetStyle(null);
        SetBounds(null);
        SetPen(null);
        SetLayerTable(null);
        SetSettings(null);
        SetLinks(new List<HandleObject2>());
        SetRefs(new List<NamedEntry2>());
        SetBlocks(new List<TimedStyleBase>());
        SetLineType(null);
        SetBrush(null);
        SetClip(null);
        SetHatch(null);
        SetLabel(null);
        SetViewport(null);
        SetCamera(null);
        SetTextStyle(null);
        SetMainView(null);
    }
    internal NamedValueRecord GetMainView() {
        EntityContainer a = this;
        return a.mainView;
    }
    internal void SetMainView(NamedValueRecord a) {
        mainView = a;
    }
    internal TextHolder2 GetSettings() {
        EntityContainer a = this;
        return a.settings;
    }
    internal void SetSettings(TextHolder2 a) {
        settings = a;
    }
    internal ResourceKeyLabel GetBounds() {
        EntityContainer a = this;
        return a.bounds;
    }
    internal void SetBounds(ResourceKeyLabel a) {
        bounds = a;
    }
    internal TextRecord9 GetTransform() {
        EntityContainer a = this;
        return a.transform;
    }
    internal void SetTransform(TextRecord9 a) {
        transform = a;
    }
    internal NamedBlobRecord GetStyle() {
        EntityContainer a = this;
        return a.style;
    }
    internal void SetStyle(NamedBlobRecord a) {
        style = a;
    }
    internal List<ColorSource> GetChildNodes() {
        EntityContainer a = this;
        return a.childNodes;
    }
    internal void SetChildNodes(List<ColorSource> a) {
        childNodes = a;
    }
    internal AttributeBase GetPen() {
        EntityContainer a = this;
        return a.pen;
    }
    internal void SetPen(AttributeBase a) {
        pen = a;
    }
    internal ColorPalette8 GetLayerTable() {
        EntityContainer a = this;
        return a.layerTable;
    }
    internal void SetLayerTable(ColorPalette8 a) {
        layerTable = a;
    }
    internal List<HandleObject2> GetLinks() {
        EntityContainer a = this;
        return a.links;
    }
    private void SetLinks(List<HandleObject2> a) {
        links = a;
    }
    internal List<NamedEntry2> GetRefs() {
        EntityContainer a = this;
        return a.refs;
    }
    private void SetRefs(List<NamedEntry2> a) {
        refs = a;
    }
    internal List<TimedStyleBase> GetBlocks() {
        EntityContainer a = this;
        return a.blocks;
    }
    private void SetBlocks(List<TimedStyleBase> a) {
        blocks = a;
    }
    internal TextHolder GetLineType() {
        EntityContainer a = this;
        return a.lineType;
    }
    internal void SetLineType(TextHolder a) {
        lineType = a;
    }
    internal abih GetBrush() {
        EntityContainer a = this;
        return a.brush;
    }
    internal void SetBrush(abih a) {
        brush = a;
    }
    internal LongValueRecord GetClip() {
        EntityContainer a = this;
        return a.clip;
    }
    internal void SetClip(LongValueRecord a) {
        clip = a;
    }
    internal SampleBuffer3 GetTextStyle() {
        EntityContainer a = this;
        return a.textStyle;
    }
    internal void SetTextStyle(SampleBuffer3 a) {
        textStyle = a;
    }
    internal SamplingSettings GetViewport() {
        EntityContainer a = this;
        return a.viewport;
    }
    internal void SetViewport(SamplingSettings a) {
        viewport = a;
    }
    internal MeshDataHolder GetCamera() {
        EntityContainer a = this;
        return a.camera;
    }
    internal void SetCamera(MeshDataHolder a) {
        camera = a;
    }
    internal ParameterBlock GetHatch() {
        EntityContainer a = this;
        return a.hatch;
    }
    internal void SetHatch(ParameterBlock a) {
        hatch = a;
    }
    internal FormatRecord GetLabel() {
        EntityContainer a = this;
        return a.label;
    }
    internal void SetLabel(FormatRecord a) {
        label = a;
    }
    /// <summary>
    /// The incoming container wins: each non-null part replaces this one's, and a null part leaves
    /// this one's untouched. For example, with this camera X and the other camera Y, the result is
    /// Y; with the other camera null, it stays X. A null argument does nothing.
    /// </summary>
    internal void MergeFrom(EntityContainer a) {
        if (a == null)
            return;

        if (a.GetMainView() != null)
            SetMainView(a.GetMainView());

        if (a.GetTextStyle() != null)
            SetTextStyle(a.GetTextStyle());

        if (a.GetCamera() != null)
            SetCamera(a.GetCamera());

        if (a.GetViewport() != null)
            SetViewport(a.GetViewport());

        if (a.GetClip() != null)
            SetClip(a.GetClip());

        if (a.GetLabel() != null)
            SetLabel(a.GetLabel());

        if (a.GetBrush() != null)
            SetBrush(a.GetBrush());

        if (a.GetLineType() != null)
            SetLineType(a.GetLineType());

        // This adopts the other container's list object itself, so later changes through either
        // container show in both.
        if (a.GetChildNodes() != null)
            SetChildNodes(a.GetChildNodes());

        if (a.GetTransform() != null)
            SetTransform(a.GetTransform());

        if (a.GetStyle() != null)
            SetStyle(a.GetStyle());

        if (a.GetBounds() != null)
            SetBounds(a.GetBounds());

        if (a.GetPen() != null)
            SetPen(a.GetPen());

        if (a.GetLayerTable() != null)
            SetLayerTable(a.GetLayerTable());

        if (a.GetSettings() != null)
            SetSettings(a.GetSettings());

        if (a.GetHatch() != null)
            SetHatch(a.GetHatch());

        // Union by Contains, which costs a linear scan per item. An item repeated in the incoming
        // list is added once, while duplicates already here stay. When a container merges with
        // itself, every item is already present, so the list being enumerated is never modified.
        foreach (var l in a.GetLinks()) {
            if (!GetLinks().Contains(l))
                GetLinks().Add(l);
        }

        foreach (var l in a.GetRefs()) {
            if (!GetRefs().Contains(l))
                GetRefs().Add(l);
        }

        foreach (var l in a.GetBlocks()) {
            if (!GetBlocks().Contains(l))
                GetBlocks().Add(l);
        }
    }
    /// <summary>
    /// The opposite of MergeFrom: this container keeps whatever it already has, and only null slots
    /// take the other's value. With this camera X and the other camera Y, the result stays X. A
    /// null slot on both sides stays null, and a null argument does nothing.
    /// </summary>
    internal void FillFrom(EntityContainer a) {
        if (a == null)
            return;

        if (GetMainView() == null)
            SetMainView(a.GetMainView());

        if (GetLabel() == null)
            SetLabel(a.GetLabel());

        if (GetTextStyle() == null)
            SetTextStyle(a.GetTextStyle());

        if (GetCamera() == null)
            SetCamera(a.GetCamera());

        if (GetViewport() == null)
            SetViewport(a.GetViewport());

        if (GetClip() == null)
            SetClip(a.GetClip());

        if (GetHatch() == null)
            SetHatch(a.GetHatch());

        if (GetBrush() == null)
            SetBrush(a.GetBrush());

        if (GetLineType() == null)
            SetLineType(a.GetLineType());

        // As in MergeFrom, an empty slot receives the other container's list instance, shared
        // rather than copied.
        if (GetChildNodes() == null)
            SetChildNodes(a.GetChildNodes());

        if (GetTransform() == null)
            SetTransform(a.GetTransform());

        if (GetStyle() == null)
            SetStyle(a.GetStyle());

        if (GetBounds() == null)
            SetBounds(a.GetBounds());

        if (GetPen() == null)
            SetPen(a.GetPen());

        if (GetLayerTable() == null)
            SetLayerTable(a.GetLayerTable());

        if (GetSettings() == null)
            SetSettings(a.GetSettings());

        // List handling is identical to MergeFrom, so the choice between the two methods only
        // matters for the single-valued parts.
        foreach (var l in a.GetLinks()) {
            if (!GetLinks().Contains(l))
                GetLinks().Add(l);
        }

        foreach (var l in a.GetRefs()) {
            if (!GetRefs().Contains(l))
                GetRefs().Add(l);
        }

        foreach (var l in a.GetBlocks()) {
            if (!GetBlocks().Contains(l))
                GetBlocks().Add(l);
        }
    }
}
