/// <summary>
/// Gives typed access to a fixed set of numbered options held by the base reader for a session.
/// Each getter fetches one option by id through GetOption and casts the stored object to the
/// expected type: double, bool, int, OptionValue, TrendlineType, GridOrientation or
/// MissingValueMode. The casts unbox directly, so a getter throws InvalidCastException when the
/// stored value has another type. A stored null throws NullReferenceException for a bool, int,
/// double or enum option. No getter caches or converts a value; every call asks the base reader
/// again.
/// </summary>
internal sealed class OptionsReader : OptionsReaderBase
{
    public OptionsReader(Session2 section) : base(section)
    {
    }

    internal double GetDouble0()
    {
        return (double)this.GetOption(OptionId.Option0);
    }

    internal bool GetFlag1()
    {
        return (bool)this.GetOption(OptionId.Option1);
    }

    internal bool GetFlag2()
    {
        return (bool)this.GetOption(OptionId.Option2);
    }

    internal bool GetFlag5()
    {
        return (bool)this.GetOption(OptionId.Option5);
    }

    internal bool GetFlag10()
    {
        return (bool)this.GetOption(OptionId.Option10);
    }

    internal bool GetFlag22()
    {
        return (bool)this.GetOption(OptionId.Option22);
    }

    internal double GetDouble23()
    {
        return (double)this.GetOption(OptionId.Option23);
    }

    internal bool GetFlag24()
    {
        return (bool)this.GetOption(OptionId.Option24);
    }

    internal OptionValue GetObject25()
    {
        return (OptionValue)this.GetOption(OptionId.Option25);
    }

    internal bool GetFlag28()
    {
        return (bool)this.GetOption(OptionId.Option28);
    }

    internal bool GetFlag36()
    {
        return (bool)this.GetOption(OptionId.Option36);
    }

    internal bool GetFlag41()
    {
        return (bool)this.GetOption(OptionId.Option41);
    }

    internal TrendlineType GetObject42()
    {
        return (TrendlineType)this.GetOption(OptionId.Option42);
    }

    internal bool GetFlag44()
    {
        return (bool)this.GetOption(OptionId.Option44);
    }

    internal GridOrientation GetObject46()
    {
        return (GridOrientation)this.GetOption(OptionId.Option46);
    }

    internal bool GetFlag47()
    {
        return (bool)this.GetOption(OptionId.Option47);
    }

    internal int GetInt49()
    {
        return (int)this.GetOption(OptionId.Option49);
    }

    internal int GetInt50()
    {
        return (int)this.GetOption(OptionId.Option50);
    }

    internal bool GetFlag51()
    {
        return (bool)this.GetOption(OptionId.Option51);
    }

    internal bool GetFlag57()
    {
        return (bool)this.GetOption(OptionId.Option57);
    }

    internal MissingValueMode GetObject63()
    {
        return (MissingValueMode)this.GetOption(OptionId.Option63);
    }

    internal bool GetFlag64()
    {
        return (bool)this.GetOption(OptionId.Option64);
    }

    internal double GetDouble66()
    {
        return (double)this.GetOption(OptionId.Option66);
    }
}
