/*
 * Turns one expression node into a TypedValue by switching on its integer kind code: constants
 * yield their stored value, either method-call kind invokes the call, member access reads from its
 * target, and arguments index into fhom.
 */
using System;

internal sealed partial class ExpressionEvaluator
{
    private const int ConstantKind = 2;
    private const int MethodCallKind = 11;
    private const int MemberAccessKind = 18;
    private const int ArgumentKind = 23;
    private const int OtherMethodCallKind = 24;

    private TypedValue Evaluate(ExpressionNode node)
    {
        int kind = node.GetKind();
        switch (kind)
        {
            case ConstantKind:
                return ((ConstantNode)node).GetValue();

            case MethodCallKind:
            case OtherMethodCallKind:
                MethodCallNode call = (MethodCallNode)node;
                // Method results are tagged with the call's declared return type.
                return TypedValue.Create(call.Invoke(), call.GetReturnType());

            case MemberAccessKind:
                MemberAccessNode access = (MemberAccessNode)node;
                // Member reads are created with a null type.
                return TypedValue.Create(access.GetMember().GetValue(access.GetTarget()), null);

            case ArgumentKind:
                return fhom[((ArgumentNode)node).GetIndex()];

            default:
                // Any kind code other than these five throws.
                throw new ArgumentOutOfRangeException();
        }
    }
}
