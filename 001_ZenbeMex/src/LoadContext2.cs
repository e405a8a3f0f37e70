/// <summary>
/// Record parser that, once created, converts its parameters into a transform matrix and keeps it
/// for GetContent to return.
/// </summary>
internal sealed class LoadContext2 : RecordParser4
{
    public LoadContext2()
    {
    }

    protected override void OnCreated()
    {
        SetContent(GetParameters().ToMatrix());
    }

    public TransformMatrix GetContent()
    {
        return this.mContent;
    }

    private void SetContent(TransformMatrix content)
    {
        this.mContent = content;
    }

    private TransformMatrix mContent;
}
