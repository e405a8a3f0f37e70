/// <summary>
/// Holds mutable state for one processing run: a source Endpoint, a Handler that starts null, a
/// mode, an active flag that starts false, and a counter that starts at zero. Setters replace the
/// source and handler freely, and Activate and Deactivate toggle the flag. SetMode ignores the
/// request while the current mode is the enum's zero value. Increment and Reset move the counter.
/// </summary>
internal sealed class ProcessingState
{
	public ProcessingState(Endpoint d)
    {
		this.handler = null;
        this.source = d;
        this.count = 0;

		this.isSealed = default(bool);
		this.mode = ProcessingMode.Default;
    }

	public Endpoint GetSource()
    {
        return this.source;
    }

	public void SetSource(Endpoint d)
    {
        this.source = d;
    }

	public Handler GetHandler()
    {
        return this.handler;
    }

	public void SetHandler(Handler d)
    {
        this.handler = d;
    }

	public ProcessingMode GetMode()
    {
        return this.mode;
    }

	public void SetMode(ProcessingMode d)
    {
        if (this.mode == 0)
        {
            return;
        }

        this.mode = d;
    }

	public void Increment()
    {
        this.count++;
    }

	public void Reset()
    {
        this.count = 0;
    }

	public void Seal()
    {
        this.isSealed = true;
    }

	public bool IsActive()
    {
        return this.active;
    }

	public void Activate()
    {
        this.active = true;
    }

	public void Deactivate()
    {
        this.active = false;
    }

	private Handler handler;

	private Endpoint source;

    private int count;

    private bool active;

    private bool isSealed;
    private ProcessingMode mode;
}
