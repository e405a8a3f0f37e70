/*
 * Serves as the base for change elements. Caption, tag lines, formatting state, a flag and a label
 * are held here in plain fields behind get/set pairs with no checks. Opacity, weight, kind, change
 * type, layout, depth, style changes and the native object are left for each subclass to store.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Base of a change element
/// </summary>
internal abstract class StyleChangeBase : ChangeElement
{
    #region Fields

    private string caption;

    private List<string> tags;

    private ComparisonStateBase formatting;

    private bool isFlagged;

    private string label;

    #endregion

    #region Abstract members

    /// <summary>
    /// This abstract caption pair is separate from the caption field read by GetCaption and
    /// SetCaption, so a subclass value and the field value can differ.
    /// </summary>
    internal abstract string Caption();

    internal abstract void Caption(string caption);

    internal abstract double GetOpacity();

    internal abstract void Opacity(double opacity);

    internal abstract double GetWeight();

    internal abstract void SetWeight(double weight);

    public abstract string GetElementKind();

    public abstract ChangeType GetChangeType();

    public abstract void SetChangeType(ChangeType changeType);

    public abstract ShapeStyleBase GetLayout();

    public abstract void SetLayout(ShapeStyleBase layout);

    public abstract int GetDepth();

    public abstract void SetDepth(int depth);

    public abstract StyleChangeInfo[] GetStyleChanges();

    public abstract void SetStyleChanges(StyleChangeInfo[] styleChanges);

    /// <summary>
    /// Gets the native object of the change
    /// </summary>
    /// <returns>The object</returns>
    internal abstract object Tag();

    #endregion

    public string GetCaption()
    {
        return this.caption;
    }

    public void SetCaption(string caption)
    {
        this.caption = caption;
    }

    /// <summary>
    /// Gets the text lines
    /// </summary>
    /// <returns>The text</returns>
    public List<string> GetTags()
    {
        // Returns the stored list itself, so a caller's edits to it change this element's tags; it
        // is null until SetTags is called.
        return this.tags;
    }

    /// <summary>
    /// Sets the text lines.
    /// </summary>
    /// <param name="tags">The lines</param>
    public void SetTags(List<string> tags)
    {
        this.tags = tags;
    }

    public ComparisonStateBase GetFormatting()
    {
        return this.formatting;
    }

    public void SetFormatting(ComparisonStateBase formatting)
    {
        this.formatting = formatting;
    }

    internal bool IsFlagged()
    {
        return this.isFlagged;
    }

    internal void SetFlagged(bool isFlagged)
    {
        this.isFlagged = isFlagged;
    }

    /// <summary>
    /// Unlike Caption, the label pair is concrete and backed by the field here, so subclasses
    /// cannot override it.
    /// </summary>
    internal string Label()
    {
        return this.label;
    }

    internal void Label(string label)
    {
        this.label = label;
    }
}
