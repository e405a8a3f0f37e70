/*
 * Base for actions whose Apply calls bfek on the target with a decoded string and then draws
 * innerHandler onto that target.
 */
using System.Collections;

internal abstract class ElementSerializer2 : SlideAction
{
    protected TextDrawCommand innerHandler;

    internal abstract void __n13cfb2b58e2ecaef167570fa(IDictionary values);

    public override void Apply(ActionTarget target)
    {
        // With no handler set, Apply leaves the target untouched.
        if (innerHandler != null)
        {
            target.bfek(StringDecoder.DecodeString(312833379));

            innerHandler.Draw(target);
        }
    }
}
