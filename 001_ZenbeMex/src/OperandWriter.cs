/// <summary>
/// Pushes a BigNumber onto the decode state. It is built from two bytes from GuidFactory.byod read
/// high byte first, plus one, so it ranges from 1 to 65536.
/// </summary>
internal sealed class OperandWriter : ApplierBase
{
    public OperandWriter()
    {
    }
    public static readonly OperandWriter Instance = new OperandWriter();
    public override void Write(DecodeState state)
    {
        byte[] bytes = GuidFactory.byod(2);
        int value = (bytes[0] << 8 | bytes[1]) + 1;
        state.PushValue(BigNumber.dazy(value));
    }
}
