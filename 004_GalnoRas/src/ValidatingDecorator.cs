/*
 * A node that creates an object through a ConstructorInvoker and then applies each MemberBinding
 * to that instance, reporting MemberInit as its kind. Wrap is the only way to build one, and it
 * rejects any binding whose IsDeclaredOn returns false for the constructor. Constant and default
 * values are passed through from the constructor node.
 */
using System;

internal sealed class ValidatingDecorator : ResolvableNode
{
    private readonly ConstructorInvoker constructor;
    private readonly MemberBinding[] bindings;

    private ValidatingDecorator(ConstructorInvoker constructor, MemberBinding[] bindings) : base(constructor.Type)
    {
        this.constructor = constructor;
        this.bindings = bindings;
    }

    internal static ValidatingDecorator Wrap(ConstructorInvoker constructor, MemberBinding[] bindings)
    {
        for (int i = 0; i < bindings.Length; i++)
        {
            if (!bindings[i].IsDeclaredOn(constructor))
            {
                // Throws on the first binding that fails the check, with no message; an empty
                // bindings array passes.
                throw new InvalidOperationException();
            }
        }

        return new ValidatingDecorator(constructor, bindings);
    }

    public override object Object()
    {
        // Bindings are applied in array order to the same instance, and that instance is returned.
        object value = this.constructor.Object();
        for (int i = 0; i < this.bindings.Length; i++)
        {
            this.bindings[i].AssignValue(value);
        }

        return value;
    }

    internal override ExpressionKind CreateNode
    {
        get { return ExpressionKind.MemberInit; }
    }

    public override object GetConstantValue
    {
        get { return this.constructor.GetConstantValue; }
    }

    public override object GetDefaultValue
    {
        get { return this.constructor.GetDefaultValue; }
    }
}
