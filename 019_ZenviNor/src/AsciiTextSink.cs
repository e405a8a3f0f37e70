using System.Text;

internal sealed class AsciiTextSink : SafeInvoker
{
    private string text;
    private StringBuilder builder;

    public AsciiTextSink(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        SetFinal(true);
        suffixes = new byte[0][];
        prefixes = new byte[3][] { Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923318997)), Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462)), Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412)) };
        builder = new StringBuilder();
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public override void ResetState()
    {
        text = null;
        builder = new StringBuilder();
        base.ResetState();
    }

    protected override bool TryMatchSuffix(int index, out byte[] suffix, out int end)
    {
        end = index;
        suffix = new byte[0];
        return true;
    }

    protected override void AdvanceIndex(int index)
    {
        builder.Append(Encoding.ASCII.GetString(new byte[1] { data[index] }));
        base.AdvanceIndex(index);
    }

    protected override void OnComplete()
    {
        text = builder.ToString();
        base.OnComplete();
    }
}
