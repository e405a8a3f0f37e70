/// <summary>
/// On creation, stores a new Canvas2 carrying this task's parameters as key data.
/// </summary>
internal sealed class ContentStep : TaskBase
{
    public ContentStep() { }

    protected override void OnCreated()
    {
        Canvas2 canvas = new Canvas2(true);
        canvas.SetParameters(GetParameters());
        SetKeyData(canvas);
    }
}
