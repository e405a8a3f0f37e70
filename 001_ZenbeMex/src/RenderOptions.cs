/// <summary>
/// Abstract base whose subclasses implement two Process overloads, Finish, Configure and three
/// getters, sharing inputCount, which the constructor sets, and outputCount, which is left to
/// subclasses.
/// </summary>
internal abstract class RenderOptions
{
    protected internal RenderOptions(int inputCount)
    {
        this.inputCount = inputCount;
    }

    public abstract int GetFlags();

    public abstract int GetState();

    public abstract int GetLevel();

    public abstract int Process(byte[] buffer, int offset, bool first, bool second, bool third);

    public abstract int Process(byte[] buffer, int offset, bool first, bool second, int mode);

    public abstract void Finish();

    public abstract void Configure(FormatSettings2 settings);
    protected internal int outputCount;
    protected internal int inputCount;
}
