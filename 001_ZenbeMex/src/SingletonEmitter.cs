/*
 * Stateless shared visitor. Emit builds an ikm from five values read from stack.bacu() in a fixed
 * order and hands it to stack.back only when bacp() is false.
 */
using ZenbeMex.Drawing;

internal sealed class SingletonEmitter : NodeVisitorBase
{
    public SingletonEmitter()
    {
    }

    public static readonly SingletonEmitter Instance = new SingletonEmitter();

    public override void Emit(EvalStack stack)
    {
        ikm item = new ikm();
        item.bzxb(stack.bacu().edrb());
        item.bzxc(stack.bacu().edrb());
        item.bzxc(stack.bacu().edrc());
        item.bzxb(stack.bacu().edrc());
        item.bzxd(stack.bacu().edrc());
        if (!stack.bacp())
        {
            stack.back(item);
        }
    }
}
