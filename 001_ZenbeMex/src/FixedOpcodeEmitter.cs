/*
 * A node visitor that ignores its node and pushes the constant 3 onto the evaluation stack.
 */
using ZenbeMex.Fonts;

using ZenbeMex.Tables;

internal sealed class FixedOpcodeEmitter : NodeVisitorBase
{
    public static readonly FixedOpcodeEmitter Instance = new FixedOpcodeEmitter();

    public override void ProcessNode(EvalStack stack)
    {
        stack.Push(3);
    }
}
