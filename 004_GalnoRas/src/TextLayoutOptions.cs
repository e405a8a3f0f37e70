/*
 * Immutable set of four layout values exposed through getters.
 */
using System;

internal sealed partial class TextLayoutOptions
{
    private readonly Nullable<int> limit;
    private readonly int padding;
    private readonly string caption;
    private readonly bool visible;

    public TextLayoutOptions(Nullable<int> major, Nullable<int> minor, string build, bool optional)
    {
        limit = major;
        // A missing padding falls back to 2, while a missing limit stays null; for example, minor
        // 0 keeps padding 0.
        this.padding = minor.HasValue ? minor.Value : 2;
        caption = build;
        visible = optional;
    }

    public static readonly TextLayoutOptions Default = new TextLayoutOptions();
    /// <summary>
    /// Compact means no limit, padding 2, no caption, and visible set to true.
    /// </summary>
    public static readonly TextLayoutOptions Compact = new TextLayoutOptions(default(Nullable<int>), new Nullable<int>(2), null, true);

    public Nullable<int> GetLimit()
    {
        return this.limit;
    }

    public int GetPadding()
    {
        return this.padding;
    }

    public string GetCaption()
    {
        return this.caption;
    }

    public bool GetVisible()
    {
        return this.visible;
    }
}
