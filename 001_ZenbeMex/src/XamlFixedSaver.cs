/// <summary>
/// Save stage run in a fixed order. BeginSave casts the context options to XamlFixedSaveOptions,
/// which throws InvalidCastException for other option types, builds settings from them and creates
/// the writer. SaveNode passes each canvas to that writer, so it and EndSave both need BeginSave to
/// have run first. EndSave finishes the writer and returns the output parameters.
/// </summary>
internal sealed class XamlFixedSaver : dti
{
    private aew writer;

    protected override void BeginSave(ConversionContext context, kxh target)
    {
        wue settings = ((ZenbeMex.Saving.XamlFixedSaveOptions)context.bxbu).fima(context.bxbr, target);
        auqn(settings, context.bxcw());
        this.writer = new aew(context.bxbs, settings);
    }

    protected override void SaveNode(Canvas2 canvas)
    {
        this.writer.abzj(canvas);
    }

    protected override ZenbeMex.Saving.SaveOutputParameters EndSave()
    {
        this.writer.abzj();
        return new ZenbeMex.Saving.SaveOutputParameters(StringTable.cgza(1247037267));
    }
}
