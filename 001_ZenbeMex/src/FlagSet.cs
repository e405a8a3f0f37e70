/// <summary>
/// Holds five independent boolean flags, each false on construction and each with its own getter
/// and setter. Clone makes a memberwise copy, and since every field is a bool, the copy and the
/// original change independently. HasAnyFlag is true when at least one of the five is set.
/// </summary>
internal sealed class FlagSet
{
    bool flagA;
    bool flagB;
    bool flagC;
    bool flagD;
    bool flagE;

    internal FlagSet Clone()
    {
        return (FlagSet)MemberwiseClone();
    }

    internal bool GetFlagA()
    {
        return flagA;
    }

    internal void SetFlagA(bool value)
    {
        flagA = value;
    }

    internal bool GetFlagB()
    {
        return flagB;
    }

    internal void SetFlagB(bool value)
    {
        flagB = value;
    }

    internal bool GetFlagC()
    {
        return flagC;
    }

    internal void SetFlagC(bool value)
    {
        flagC = value;
    }

    internal bool GetFlagD()
    {
        return flagD;
    }

    internal void SetFlagD(bool value)
    {
        flagD = value;
    }

    internal bool GetFlagE()
    {
        return flagE;
    }

    internal void SetFlagE(bool value)
    {
        flagE = value;
    }

    internal bool HasAnyFlag()
    {
        return GetFlagA() || GetFlagB() || GetFlagC() || GetFlagD() || GetFlagE();
    }
}
