/// <summary>
/// Holds shared coding state made of four uint arrays and seven integer counters, each reached
/// through a getter and a setter. The constructor creates the first two arrays with 33 zeroed
/// entries each and keeps their setters private, so those array references stay fixed while their
/// contents can still be changed through the getters. The third and fourth arrays stay null, and
/// all counters stay zero, until a caller sets them through the internal setters.
/// </summary>
internal sealed class CodingContext2
{
    private uint[] probabilitiesA;
    private uint[] probabilitiesB;
    /// <summary>
    /// Null until SetProbabilitiesC is called, so reading it earlier yields null.
    /// </summary>
    private uint[] probabilitiesC;
    /// <summary>
    /// Null until SetProbabilitiesD is called.
    /// </summary>
    private uint[] probabilitiesD;
    /// <summary>
    /// Counters start at zero and have no range checks; the setters accept any int, including
    /// negatives.
    /// </summary>
    private int countOne;
    private int countTwo;
    private int countThree;
    private int countFour;
    private int countFive;
    private int countSix;
    private int countSeven;

    internal CodingContext2()
    {
        var c0 = new uint[33];
        var c1 = new uint[33];
        this.SetProbabilitiesA(c0);
        this.SetProbabilitiesB(c1);
    }

    internal uint[] GetProbabilitiesA()
    {
        return this.probabilitiesA;
    }

    private void SetProbabilitiesA(uint[] value)
    {
        this.probabilitiesA = value;
    }

    internal uint[] GetProbabilitiesB()
    {
        return this.probabilitiesB;
    }
    private void SetProbabilitiesB(uint[] value)
    {
        this.probabilitiesB = value;
    }

    internal uint[] GetProbabilitiesC()
    {
        return this.probabilitiesC;
    }

    internal void SetProbabilitiesC(uint[] value)
    {
        this.probabilitiesC = value;
    }

    internal uint[] GetProbabilitiesD()
    {
        return this.probabilitiesD;
    }

    internal void SetProbabilitiesD(uint[] value)
    {
        this.probabilitiesD = value;
    }

    internal int GetCountOne()
    {
        return this.countOne;
    }

    internal void SetCountOne(int value)
    {
        this.countOne = value;
    }

    internal int GetCountTwo()
    {
        return this.countTwo;
    }

    internal void SetCountTwo(int value)
    {
        this.countTwo = value;
    }

    internal int GetCountThree()
    {
        return this.countThree;
    }

    internal void SetCountThree(int value)
    {
        this.countThree = value;
    }

    internal int GetCountFour()
    {
        return this.countFour;
    }

    internal void SetCountFour(int value)
    {
        this.countFour = value;
    }

    internal int GetCountFive()
    {
        return this.countFive;
    }

    internal void SetCountFive(int value)
    {
        this.countFive = value;
    }

    internal int GetCountSix()
    {
        return this.countSix;
    }

    internal void SetCountSix(int value)
    {
        this.countSix = value;
    }


    internal int GetCountSeven()
    {
        return this.countSeven;
    }

    internal void SetCountSeven(int value)
    {
        this.countSeven = value;
    }
}
