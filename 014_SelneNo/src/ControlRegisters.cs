/// <summary>
/// Holds nine 32-bit unsigned values and two 16-bit unsigned values as plain private fields, each
/// with a getter and a setter. The setters store the value as given, with no checks, and the
/// getters return it unchanged. Nothing links one field to another. Since the constructor assigns
/// nothing, every value starts at zero until a setter is called.
/// </summary>
internal sealed class ControlRegisters
{
    private uint register0;
    private uint register1;
    private uint register2;
    /// <summary>
    /// The two 16-bit fields accept only ushort, so callers holding larger values must narrow them
    /// before calling the setters.
    /// </summary>
    private ushort shortRegister0;
    private ushort shortRegister1;
    private uint register3;
    private uint register4;
    private uint register5;
    private uint register6;
    private uint register7;
    private uint register8;

    public ControlRegisters()
    {
    }


    public uint GetRegister0()
    {
        return register0;
    }


    public void SetRegister0(uint value)
    {
        register0 = value;
    }


    public uint GetRegister1()
    {
        return register1;
    }


    public void SetRegister1(uint value)
    {
        register1 = value;
    }


    public uint GetRegister2()
    {
        return register2;
    }


    public void SetRegister2(uint value)
    {
        register2 = value;
    }


    public ushort GetShortRegister0()
    {
        return shortRegister0;
    }


    public void SetShortRegister0(ushort value)
    {
        shortRegister0 = value;
    }


    public ushort GetShortRegister1()
    {
        return shortRegister1;
    }


    public void SetShortRegister1(ushort value)
    {
        shortRegister1 = value;
    }


    public uint GetRegister3()
    {
        return register3;
    }


    public void SetRegister3(uint value)
    {
        register3 = value;
    }


    public uint GetRegister4()
    {
        return register4;
    }


    public void SetRegister4(uint value)
    {
        register4 = value;
    }


    public uint GetRegister5()
    {
        return register5;
    }


    public void SetRegister5(uint value)
    {
        register5 = value;
    }


    public uint GetRegister6()
    {
        return register6;
    }


    public void SetRegister6(uint value)
    {
        register6 = value;
    }


    public uint GetRegister7()
    {
        return register7;
    }


    public void SetRegister7(uint value)
    {
        register7 = value;
    }


    public uint GetRegister8()
    {
        return register8;
    }


    public void SetRegister8(uint value)
    {
        register8 = value;
    }
} //end class ControlRegisters
