/// <summary>
/// Reports a Basic guard level. On Draw it loads a label from the source text, then sets the source
/// flag to whether both the Primary and Secondary context states process.
/// </summary>
internal sealed class FillModeSetter : DrawingProcessor
{
    #region Properties
    [System.Runtime.CompilerServices.SpecialName]
    internal override GuardLevel CreateContext()
    {
        return GuardLevel.Basic;
    }
    #endregion

    #region Overrides

    internal override void Draw(DrawingExportContext context, DataSource source)
    { 
        context.LoadLabelFromText(source.GetText());

        // && short-circuits, so Secondary is not processed when Primary returns false.
        source.SetFlag(context.ProcessState(ContextFlag.Primary) && context.ProcessState(ContextFlag.Secondary));
    }
    #endregion

}
