/// <summary>
/// Static helpers copy values from style or options interfaces onto settings, label and image
/// objects, getter to setter as paired below, with no conversion except string termination.
/// </summary>
[StringValue]
internal sealed class PropertyCopier {
    public static void CopyProperties(IStrokeColored source, PsdColorBlock target) {
        target.SetColor(source.__n7df54840a9523ef7eda7deca());
    }
    public static void CopyProperties(IGraphicStyle style, ViewSettings settings) {
        settings.SetRotation(style.GetOpacity());
        settings.SetColor(style.__n7df54840a9523ef7eda7deca());
        settings.SetLineStyles(style.GetStops());
        settings.SetTextStyles(style.GetSegments());
        settings.SetVisible(style.IsSelected());
        settings.SetFrozen(style.IsLocked());
        settings.SetPlotted(style.IsVisible());
        // Scale is fixed at 4096 rather than taken from the style.
        settings.SetScale(4096d);
        settings.SetCopies(style.GetLayer());
        // Rotation and scale reach the origin only when settings already has one; otherwise they
        // are dropped.
        if (settings.GetOrigin() != null) {
            settings.GetOrigin().atps(style.GetRotation());
            settings.GetOrigin().atpu(style.GetScale());
        }
    }
    public static void CopyProperties(IPageOptions options, TextLabel3 label, PsdImageBlock image) {
        label.SetScale(options.GetOpacity());
        label.SetLocation(new ZenviNor.Point(options.GetWidth(), options.GetHeight()));
        label.SetLabel(EnsureTerminated(options.GetDescription()));
        label.SetText(EnsureTerminated(options.GetAuthor()));
        label.SetIsVisible(options.__n9acab89022279d03feabaf21());
        image.SetName(EnsureTerminated(options.GetAuthor()));
        image.SetCaption(EnsureTerminated(options.GetDescription()));
        // The pixel rectangle starts at 0,0 and takes the row count as its third argument and the
        // column count as its fourth.
        image.SetPixels(options.GetBreakpoints(), new ZenviNor.Rectangle(0, 0, options.GetRows(), options.GetColumns()));
    }
    /// <summary>
    /// Empty input yields the resource string alone; otherwise that string is appended unless the
    /// last character is already the NUL character.
    /// </summary>
    private static string EnsureTerminated(string value) {
        if (value.Length <= 0) {
            return ResourceStrings2.GetString(-923292694);
        }
        int last = value.Length - 1;
        if (value[last] != 0) {
            value += ResourceStrings2.GetString(-923292694);
        }
        return value;
    }
}
