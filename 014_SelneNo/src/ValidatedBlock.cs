/// <summary>
/// Block that validates its type.
/// </summary>
internal sealed class ValidatedBlock : OffsetTableBlock
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatedBlock"/> class.
    /// </summary>
    public ValidatedBlock()
    {
        ExecutePostProcess = false;
    }

    /// <summary>
    /// Checks that the block has the expected type.
    /// </summary>
    protected override void ResetState()
    {
        // Any block type other than ColourSpecificationBox throws InvalidBoxException, so this
        // reset also acts as a type check.
        if (this.source != BoxType3.ColourSpecificationBox)
        {
            throw new InvalidBoxException();
        }
    }
}
