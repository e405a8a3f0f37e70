/*
 * Holds the display and state values of one rendered item as protected fields behind Get/Set
 * method pairs. It also has virtual factory and context methods, which return null in this base
 * class, and an empty Refresh for subclasses to override. Width is the one value with logic: until
 * SetWidth is called, GetWidth reads it through GetRenderContext, which therefore needs a subclass
 * that returns a non-null context. GetValue combines Tag with Scale. Dispose does no more than
 * suppress finalization.
 */
using System;

#region 类 RenderStateBase
/// <summary>
/// Base for render-state objects. No field is set in the constructor, so flags start false, numbers
/// start 0 and references start null, except the three fields with explicit initialisers.
/// </summary>
internal class RenderStateBase : IDisposable {
    /// <summary>
    /// Every field carries this attribute, which hides it from debugger variable windows. Values
    /// are read only through the accessor methods.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsDirty;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsReadOnly;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsVisible;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsSelected;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsEnabled;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected double Scale;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected object Tag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool HasTag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected string Text;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsLocked;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected double Opacity;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected object DefaultValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected string Label;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsChecked;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected double Offset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected string Name;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool IsExpanded;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected float Width;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsActive;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsMarked;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected DataType PrimaryUnit = DataType.General;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected DataType SecondaryUnit = DataType.General;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool UseAutoWidth = true;

    public RenderStateBase() {
    }

    #region IsDirty
    public bool GetIsReadOnly() {
        return this.IsDirty;
    }

    public void SetIsDirty(bool value) {
        this.IsDirty = value;
    }
    #endregion

    #region IsReadOnly
    public bool GetIsReadOnly2() {
        return this.IsReadOnly;
    }

    public void SetIsReadOnly(bool value) {
        this.IsReadOnly = value;
    }
    #endregion

    #region IsVisible
    public bool GetIsVisible() {
        return this.IsVisible;
    }

    public void SetIsVisible(bool value) {
        this.IsVisible = value;
    }
    #endregion

    #region IsSelected
    public bool GetIsSelected() {
        return this.IsSelected;
    }

    public void SetIsSelected(bool value) {
        this.IsSelected = value;
    }
    #endregion

    #region IsEnabled
    public bool GetIsEnabled() {
        return this.IsEnabled;
    }

    public void SetIsEnabled(bool value) {
        this.IsEnabled = value;
    }
    #endregion

    #region Factories
    /// <summary>
    /// Each factory in this region returns null here. Callers must expect null unless a subclass
    /// overrides the method.
    /// </summary>
    public virtual CellFormat5 CreateTextLayout() {
        return null;
    }

    public virtual CellBorder CreateCellFormat() {
        return null;
    }

    public virtual IStreamSession CreateStyleSheet() {
        return null;
    }

    public virtual IItemCollection GetRenderContext() {
        return null;
    }

    /// <summary>
    /// Does nothing in this base class; it is a hook for subclasses.
    /// </summary>
    internal virtual void Refresh() {
    }

    public virtual IEditorSettings CreateShapeRenderer() {
        return null;
    }
    #endregion

    #region Scale
    public double GetScale() {
        return this.Scale;
    }

    public void SetScale(double value) {
        this.Scale = value;
    }
    #endregion

    #region PrimaryUnit
    public DataType GetPrimaryUnit() {
        return this.PrimaryUnit;
    }

    public void SetPrimaryUnit(DataType value) {
        this.PrimaryUnit = value;
    }
    #endregion

    #region Value
    /// <summary>
    /// Returns Tag when it is non-null, and otherwise the Scale boxed as a double. A null set
    /// through SetValue therefore reads back as the current scale.
    /// </summary>
    public object GetValue() {
        if (this.Tag != null) {
            return this.Tag;
        }
        return this.GetScale();
    }

    /// <summary>
    /// HasTag becomes true on any call, null included, and no shown method clears it again.
    /// </summary>
    public void SetValue(object value) {
        this.Tag = value;
        this.HasTag = true;
    }

    public bool GetHasTag() {
        return this.HasTag;
    }
    #endregion

    #region Text
    public string GetText() {
        return this.Text;
    }

    public void SetText(string value) {
        this.Text = value;
    }
    #endregion

    #region IsLocked
    public bool GetIsLocked() {
        return this.IsLocked;
    }

    public void SetIsLocked(bool value) {
        this.IsLocked = value;
    }
    #endregion

    #region Opacity
    public double GetOpacity() {
        return this.Opacity;
    }

    public void SetOpacity(double value) {
        this.Opacity = value;
    }
    #endregion

    #region SecondaryUnit
    public DataType GetSecondaryUnit() {
        return this.SecondaryUnit;
    }

    public void SetSecondaryUnit(DataType value) {
        this.SecondaryUnit = value;
    }
    #endregion

    #region DefaultValue
    public object GetDefaultValue() {
        return this.DefaultValue;
    }

    public void SetDefaultValue(object value) {
        this.DefaultValue = value;
    }
    #endregion

    #region Label
    public string GetLabel() {
        return this.Label;
    }

    public void SetLabel(string value) {
        this.Label = value;
    }
    #endregion

    #region IsChecked
    public bool GetIsChecked() {
        return this.IsChecked;
    }

    public void SetIsChecked(bool value) {
        this.IsChecked = value;
    }
    #endregion

    #region Offset
    public double GetOffset() {
        return this.Offset;
    }

    public void SetOffset(double value) {
        this.Offset = value;
    }
    #endregion

    #region Name
    public string GetName() {
        return this.Name;
    }

    public void SetName(string value) {
        this.Name = value;
    }
    #endregion

    #region IsExpanded
    public bool GetIsExpanded() {
        return this.IsExpanded;
    }

    public void SetIsExpanded(bool value) {
        this.IsExpanded = value;
    }
    #endregion

    #region Width
    /// <summary>
    /// In auto mode the width comes from GetRenderContext() on every call; the base version returns
    /// null. In explicit mode it returns the stored value.
    /// </summary>
    public float GetWidth() {
        if (this.UseAutoWidth) {
            return this.GetRenderContext().afqc().kpu();
        } else {
            return this.Width;
        }
    }

    /// <summary>
    /// Storing a width turns auto mode off for good, since no shown method sets UseAutoWidth back
    /// to true.
    /// </summary>
    public void SetWidth(float value) {
        this.Width = value;
        this.UseAutoWidth = false;
    }
    #endregion

    #region IsActive
    public bool GetIsActive() {
        return this.IsActive;
    }

    public void SetIsActive(bool value) {
        this.IsActive = value;
    }
    #endregion

    #region IsMarked
    public bool GetIsMarked() {
        return this.IsMarked;
    }

    public void SetIsMarked(bool value) {
        this.IsMarked = value;
    }
    #endregion

    #region 方法 Dispose
    /// <summary>
    /// Only suppresses finalization, because the base class holds nothing to release. Because the
    /// method is virtual, an override can release a subclass's own resources.
    /// </summary>
    public virtual void Dispose() {
        GC.SuppressFinalize(this);
    }
    #endregion
}
#endregion
