/// <summary>
/// Base class of factories that are created for a code.
/// </summary>
internal abstract class FactoryBase
{
    public abstract int GetKind(int value);

    public abstract void Apply(AttributeSet2 attributes);

    public abstract ChangeList Resolve(DecodeOptions options);

    public abstract int GetCount();

    protected FactoryBase()
    {
    }

    public static FactoryBase Create(CodecDescriptor descriptor, int code)
    {
        // Codes that DirectFactory handles need no table; all other codes are read from the
        // descriptor.
        if (DirectFactory.CanHandle(code))
            return new DirectFactory(code);

        // The code is selected on the descriptor before the table is read, since Read works on the
        // current selection.
        descriptor.SelectCode(code);
        return LookupTable3.Read(descriptor);
    }
}
