/// <summary>
/// Carries an ImageDescriptor context, which starts as a fresh instance, and a byte array of data
/// that stays null until SetData is called.
/// </summary>
internal sealed class ScriptState : CountSource
{
    private ImageDescriptor context;
    private byte[] data;

    public ScriptState()
    {
        SetContext(new ImageDescriptor());
    }

    public ImageDescriptor GetContext() => context;

    public void SetContext(ImageDescriptor value)
    {
        context = value;
    }

    public byte[] GetData() => data;

    public void SetData(byte[] value)
    {
        data = value;
    }
}
