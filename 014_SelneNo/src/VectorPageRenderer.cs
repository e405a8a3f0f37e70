/// <summary>
/// Base for renderers that draw pages from one image of type T0 using options of type T1, with an
/// ARGB background colour that defaults to white. PrepareOptions builds a T1 from caller options,
/// or from CreateOptions when those cannot be used, and then normalizes its page size. CreatePage
/// and PostProcessPage pass their arguments, together with T0 and T1 as type arguments, to a shared
/// engine call and cast the result to a page.
/// </summary>
internal abstract class VectorPageRenderer<T0, T1> : ImageRasterizer3 where T0 : SelneNo.Image where T1 : SelneNo.ImageOptions.VectorRasterizationOptions {
    protected readonly T0 image;
    protected abstract T1 CreateOptions();
    protected abstract Aspose.Rendering.GarmenixPage RenderPage(T1 options, SelneNo.Rectangle bounds);
    private int backgroundColor = SelneNo.Color.White.ToArgb();
    protected VectorPageRenderer(T0 image, ExportMode exportMode) {
        // Casting to object makes this a plain reference check, so any == overload on T0 is
        // bypassed.
        if ((object)image == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522711732));
        }
        this.image = image;
        // The export mode is kept in the inherited renderFlags field.
        renderFlags = exportMode;
    }
    public int GetBackgroundColor() {
        return backgroundColor;
    }
    public void SetBackgroundColor(int color) {
        backgroundColor = color;
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override SelneNo.SizeF GetPageSize() {
        return (SelneNo.SizeF)image.Size;
    }
    public override Aspose.Rendering.GarmenixPage CreatePage(SelneNo.ImageOptions.VectorRasterizationOptions options, SelneNo.Rectangle bounds, Aspose.Rendering.GarmenixCanvas canvas) {
        object[] args = new object[4];
        args[0] = this;
        args[1] = options;
        args[2] = (object)bounds;
        args[3] = canvas;
        System.Type[] typeArgs = new System.Type[2];
        typeArgs[0] = typeof(T0);
        typeArgs[1] = typeof(T1);
        return (Aspose.Rendering.GarmenixPage)ScriptResourceLoader.GetSharedEngine().nte(ScriptResourceLoader.GetResourceStream(), "a2#R0`5Tak", args, null, typeArgs, null);
    }
    protected T1 PrepareOptions(SelneNo.ImageOptions.VectorRasterizationOptions source) {
        // This is null when source is null or its clone is not a T1, which triggers the
        // CreateOptions fallback.
        T1 options = (object)(source?.Clone() as SelneNo.ImageOptions.VectorRasterizationOptions) as T1;
        if ((object)options == null) {
            options = CreateOptions();
        }
        SelneNo.ImageOptions.VectorRasterizationOptions target = (SelneNo.ImageOptions.VectorRasterizationOptions)options;
        // A null source leaves the new options at their defaults; otherwise its settings are
        // copied onto the clone or the fresh T1.
        if (source != null) {
            source.CopyTo(target);
        }
        NormalizePageSize(target);
        return (object)target as T1;
    }
    protected Aspose.Rendering.GarmenixPage PostProcessPage(Aspose.Rendering.GarmenixPage page, SelneNo.ImageOptions.VectorRasterizationOptions options, SelneNo.Rectangle bounds) {
        object[] args = new object[4];
        args[0] = this;
        args[1] = page;
        args[2] = options;
        // The argument order here differs from CreatePage: page comes second and options third.
        args[3] = (object)bounds;
        System.Type[] typeArgs = new System.Type[2];
        typeArgs[0] = typeof(T0);
        typeArgs[1] = typeof(T1);
        return (Aspose.Rendering.GarmenixPage)ScriptResourceLoader.GetSharedEngine().nte(ScriptResourceLoader.GetResourceStream(), "jM8XM`5T`R", args, null, typeArgs, null);
    }
}
