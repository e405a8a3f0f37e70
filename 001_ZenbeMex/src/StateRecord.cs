/// <summary>
/// Record that, once created, reads a single Int32 from its parameters and keeps it as a
/// LineBreakMode state.
/// </summary>
sealed class StateRecord : RecordParser4
{
    private LineBreakMode state;

    public StateRecord()
{}

    protected override void OnCreated()
{
SetState((LineBreakMode)GetParameters().ReadInt32());}public LineBreakMode GetState()
{
return state;
}

    private void SetState(LineBreakMode value)
{
state=value;
}

}
