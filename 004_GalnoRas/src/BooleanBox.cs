/// <summary>
/// Boolean stream data.
/// </summary>
internal sealed class BooleanBox : FormattableBase<bool>
{
    /// <summary>
    /// Gets a string representation of this instance.
    /// </summary>
    public override string DescribeValue()
    {
        // bool.ToString yields "True" or "False" with a capital first letter.
        return this.bfey().ToString();
    }
}
