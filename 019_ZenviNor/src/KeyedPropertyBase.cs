/// <summary>
/// Abstract coded value that stores a short code given at construction, passing 1 to the CodedValue
/// base, and returns it from GetCode2. Subclasses supply float, int and string access keyed by
/// short, plus the string, resource, channel, brush and operation views.
/// </summary>
internal abstract class KeyedPropertyBase : CodedValue
{
    private short code;

    protected KeyedPropertyBase(short code) : base(1)
    {
        this.code = code;
    }

    public short GetCode2()
    {
        return this.code;
    }

    public abstract void SetFloat(short key, float value);

    public abstract float GetFloat(short key);

    public abstract void SetInt32(short key, int value);

    public abstract int GetInt32(short key);

    public abstract void SetString(short key, string value);

    public abstract string GetStringValue();

    public abstract StringTriple GetResource();

    public abstract ChannelBundle GetChannels();

    public abstract ChannelSet2 GetBrush();

    public abstract BinaryOperation GetOperation();
}
