/// <summary>
/// Keeps no state, and a shared Instance is provided. zep pops one BigNumber and pushes
/// BigNumber.dazv if dbaa() holds for it, otherwise BigNumber.dazw.
/// </summary>
internal sealed class ParagraphDirectionVisitor : ApplierBase
{
    public ParagraphDirectionVisitor()
    {
    }

    public static readonly ParagraphDirectionVisitor Instance = new ParagraphDirectionVisitor();

    public override void zep(DecodeState state)
    {
        BigNumber value = state.PopValue();
        state.PushValue(value.dbaa() ? BigNumber.dazv : BigNumber.dazw);
    }
}
