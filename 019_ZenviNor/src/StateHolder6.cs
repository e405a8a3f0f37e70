/// <summary>
/// Holds one Status value, exposed through State and SetState.
/// </summary>
internal sealed class StateHolder6 : RecordBase3
{
	private Status state;

	internal Status State()
	{
		StateHolder6 self = this;
		Status value = self.state;
		return value;
	}

	internal void SetState(Status value)
	{
		state = value;
	}
}
