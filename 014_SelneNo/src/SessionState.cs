internal sealed class SessionState : ParameterBag
{
    private ParagraphPropertiesBuilder state;

    public SessionState(bool value)
    {
        // Status starts at 0.
        this.SetStatus(0);
        this.SetState(new ParagraphPropertiesBuilder(value));
        // The state must be set first, since its values are read here.
        this.SetValue(StringDecoder.DecodeString(312897386), this.GetState().GetValues());
    }

    public void SetStatus(int status)
    {
        this.SetValue(StringDecoder.DecodeString(312901450), (object)status);
    }

    public ParagraphPropertiesBuilder GetState()
    {
        return this.state;
    }

    private void SetState(ParagraphPropertiesBuilder value)
    {
        this.state = value;
    }
}
