/// <summary>
/// Holds six unsigned integers and one string, each set once by the constructor through a private
/// setter and read back through an internal getter; no code outside the class can change a value
/// after construction.
/// </summary>
internal sealed class FileHeader4
{
    private uint part1;
    private uint part2;
    private uint part3;
    private uint part4;
    private uint part5;
    private uint part6;
    /// <summary>
    /// Stored exactly as passed, so it may be null or empty.
    /// </summary>
    private string label;

    /// <summary>
    /// Arguments map by position, not by name: key1 goes to part1, flags to part2,
    /// replaceTextPointer to part3, replaceStyleNameLType to part4, replaceStyleName to part5,
    /// shapeFont to part6 and replaceFontStyle to label.
    /// </summary>
    internal FileHeader4(
      uint key1,
      uint flags,
      uint replaceTextPointer,
      uint replaceStyleNameLType,
      uint replaceStyleName,
      uint shapeFont,
      string replaceFontStyle)
    {
        this.SetPart1(key1);
        this.SetPart2(flags);
        this.SetPart3(replaceTextPointer);
        this.SetPart4(replaceStyleNameLType);
        this.SetPart5(replaceStyleName);
        this.SetPart6(shapeFont);
        this.SetLabel(replaceFontStyle);
    }

    internal uint GetPart1()
    {
        return this.part1;
    }

    private void SetPart1(uint value)
    {
        this.part1 = value;
    }

    internal uint GetPart2()
    {
        return this.part2;
    }

    private void SetPart2(uint value)
    {
        this.part2 = value;
    }

    internal uint GetPart3()
    {
        return this.part3;
    }

    private void SetPart3(uint value)
    {
        this.part3 = value;
    }

    internal uint GetPart4()
    {
        return this.part4;
    }

    private void SetPart4(uint value)
    {
        this.part4 = value;
    }

    internal uint GetPart5()
    {
        return this.part5;
    }

    private void SetPart5(uint value)
    {
        this.part5 = value;
    }

    internal uint GetPart6()
    {
        return this.part6;
    }

    private void SetPart6(uint value)
    {
        this.part6 = value;
    }

    internal string GetLabel()
    {
        return this.label;
    }

    private void SetLabel(string value)
    {
        this.label = value;
    }
}
