/*
 * Mutable holder of image display settings with matching getters and setters. The setters store
 * values as given, with no range checks.
 */
using System.Drawing.Drawing2D;

#pragma warning disable 1591

internal sealed class ImageStyle {
    private string label;
    /// <summary>
    /// Starts false because the constructor does not set it.
    /// </summary>
    private bool enabled;
    private bool hidden;
    private WrapMode wrap;
    /// <summary>
    /// Null until SetTransform is called, since the constructor leaves it unset.
    /// </summary>
    private TransformMatrix transform;
    private float brightness;
    private float contrast;
    private float gamma;
    private float saturation;
    /// <summary>
    /// Starts at 0.5; there is no clamping, so any float, including negatives or values above 1, is
    /// kept unchanged.
    /// </summary>
    private float opacity;
    private float offset;
    private string description;
    private bool locked;
    private bool pinned;
    private bool selected;
    private bool highlighted;
    private bool expanded;
    private bool frozen;

    /// <summary>
    /// Only wrap, opacity, offset and hidden get explicit starting values, namely Clamp, 0.5, 0 and
    /// false. Every other field keeps its type default: null strings and transform, false flags,
    /// and 0 for brightness, contrast, gamma and saturation.
    /// </summary>
    internal ImageStyle() {
        this.SetWrap(WrapMode.Clamp);
        this.SetOpacity(0.5f);
        this.SetOffset(0.0f);
        this.SetHidden(false);
    }

    internal string GetLabel() {
        return this.label;
    }

    internal void SetLabel(string value) {
        this.label = value;
    }

    internal bool GetEnabled() {
        return this.enabled;
    }

    internal void SetEnabled(bool value) {
        this.enabled = value;
    }

    internal bool GetHidden() {
        return this.hidden;
    }

    internal void SetHidden(bool value) {
        this.hidden = value;
    }

    /// <summary>
    /// Visibility is not stored separately; it is always the negation of hidden, so SetHidden(true)
    /// makes this return false.
    /// </summary>
    internal bool IsVisible() {
        return !this.GetHidden();
    }

    internal WrapMode GetWrap() {
        return this.wrap;
    }

    internal void SetWrap(WrapMode value) {
        this.wrap = value;
    }

    internal TransformMatrix GetTransform() {
        return this.transform;
    }

    internal void SetTransform(TransformMatrix value) {
        this.transform = value;
    }

    internal float GetBrightness() {
        return this.brightness;
    }

    internal void SetBrightness(float value) {
        this.brightness = value;
    }

    internal float GetContrast() {
        return this.contrast;
    }

    internal void SetContrast(float value) {
        this.contrast = value;
    }

    internal float GetGamma() {
        return this.gamma;
    }

    internal void SetGamma(float value) {
        this.gamma = value;
    }

    internal float GetSaturation() {
        return this.saturation;
    }

    internal void SetSaturation(float value) {
        this.saturation = value;
    }

    internal float GetOpacity() {
        return this.opacity;
    }

    internal void SetOpacity(float value) {
        this.opacity = value;
    }

    internal float GetOffset() {
        return this.offset;
    }

    internal void SetOffset(float value) {
        this.offset = value;
    }

    internal string GetDescription() {
        return this.description;
    }

    internal void SetDescription(string value) {
        this.description = value;
    }

    internal bool GetLocked() {
        return this.locked;
    }

    internal void SetLocked(bool value) {
        this.locked = value;
    }

    internal bool GetPinned() {
        return this.pinned;
    }

    internal void SetPinned(bool value) {
        this.pinned = value;
    }

    internal bool GetSelected() {
        return this.selected;
    }

    internal void SetSelected(bool value) {
        this.selected = value;
    }

    internal bool GetHighlighted() {
        return this.highlighted;
    }

    internal void SetHighlighted(bool value) {
        this.highlighted = value;
    }

    /// <summary>
    /// This getter is public while SetExpanded is internal, so outside callers can read the flag
    /// but not change it; GetFrozen and SetFrozen follow the same split.
    /// </summary>
    public bool GetExpanded() {
        return this.expanded;
    }

    internal void SetExpanded(bool value) {
        this.expanded = value;
    }

    public bool GetFrozen() {
        return this.frozen;
    }

    internal void SetFrozen(bool value) {
        this.frozen = value;
    }
}
