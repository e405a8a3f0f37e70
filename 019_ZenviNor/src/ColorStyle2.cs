internal sealed partial class ColorStyle2 : TypeDescriptor3
{
    /// <summary>
    /// Each new instance starts with the components 255, 0 and 0.
    /// </summary>
    internal ColorStyle2(int number)
        : base(number)
    {
        SetComponents(255, 0, 0);
    }

    internal override int GetKind()
    {
        // The factory method compares the requested identifier against this value.
        return 2;
    }

    /// <summary>
    /// A new instance with the given number is produced only when the identifier equals GetKind;
    /// otherwise the item is null and the result is false.
    /// </summary>
    protected override bool __n205d0db3cee535119fecb853(int identifier, int number, out TypeDescriptor3 item)
    {
        item = null;
        if (identifier != GetKind())
        {
            return false;
        }

        item = new ColorStyle2(number);
        return true;
    }

    internal override TypeDescriptor3 Clone()
    {
        // The clone carries over all three components and the weight.
        return new ColorStyle2(componentOne, componentTwo, componentThree, weight);
    }
}
