/// <summary>
/// Passes either input, converted by a static helper, to the Identifier2 constructor and keeps
/// nothing itself.
/// </summary>
internal sealed class ExpressionWrapper : Identifier2
{
    public ExpressionWrapper(ByteSource2 value) : base(ByteSource2.cqyu((object)value.cqyw()))
    {
    }

    public ExpressionWrapper(CipherBase4 value) : base(KeyConverter.ReadKeyBlob(value))
    {
    }
}
