/// <summary>
/// Abstract record with a short code fixed at construction, with 1 passed to its base. Subclasses
/// supply code-keyed float, int and string access, plus getters for a string, reference,
/// collection, sub-record and attribute set.
/// </summary>
internal abstract class TypedRecord : ValueCodeBase
{
    private short code;

    protected TypedRecord(short code)
        : base(1)
    {
        this.code = code;
    }

    public short GetCode2()
    {
        return this.code;
    }

    public abstract void SetFloat(short code, float value);

    public abstract float GetFloat(short code);

    public abstract void SetInt(short code, int value);

    public abstract int GetInt(short code);

    public abstract void SetString(short code, string value);

    public abstract string GetStringValue();

    public abstract TextTriple GetReference();

    public abstract aoc GetCollection();

    public abstract ColorValue2 GetSubRecord();

    public abstract AwrPair GetAttributeSet();
}
