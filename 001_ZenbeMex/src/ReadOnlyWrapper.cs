/// <summary>
/// Adds nothing to WrapperBase: its three constructors pass a connection, or an algorithm with an
/// operand or a BigNumber, straight to the base.
/// </summary>
internal sealed class ReadOnlyWrapper : WrapperBase
{
    internal ReadOnlyWrapper(Connection connection)
        : base(connection)
    {
    }

    public ReadOnlyWrapper(AlgorithmIdentifier2 algorithm, Operand operand)
        : base(algorithm, operand)
    {
    }

    public ReadOnlyWrapper(AlgorithmIdentifier2 algorithm, BigNumber number)
        : base(algorithm, number)
    {
    }
}
