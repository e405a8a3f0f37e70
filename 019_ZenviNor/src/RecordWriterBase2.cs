/// <summary>
/// Fills a SceneState from the context's preferences, scale, unit type, and unit and world
/// transforms. It lets the subclass write the record with that state, then stores the state in the
/// context slot numbered by the record's data size.
/// </summary>
internal abstract class RecordWriterBase2 : StrategyBase
{
    protected abstract void WriteRecord(BeginContainerRecord mline, SceneState writeSettings, RenderState11 context);

    protected override void ApplyCore(PacketHeader3 obj, RenderState11 context)
    {
        BeginContainerRecord record = (BeginContainerRecord)obj;
        SceneState state = new SceneState();
        state.SetPreferences(context.GetImage().cpey());
        state.SetScaleFactor(context.GetScale());
        state.SetTransform(context.GetUnitType());
        state.SetSecondaryMatrix(context.GetUnitTransform().euju());
        state.SetPrimaryMatrix(context.GetWorldTransform().euju());
        WriteRecord(record, state, context);
        // Cleared after WriteRecord, so the state kept in the slot holds no style.
        state.SetStyle(null);
        // The slot index is the record's data size; for example, a data size of 5 stores the state
        // in slot 5.
        context.SetSlot((int)record.GetDataSize(), state);
    }
}
