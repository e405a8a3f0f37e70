/*
 * Builds a chain of member, index and method accesses in which null-conditional steps split the
 * chain into linked nodes. Each null-conditional step adds a ConditionalNode holding a new
 * variable typed from the previous expression. The next access is built on that variable and
 * stored back into the same node. Build wraps the node chain, the root and the final expression
 * into a NullConditionalExpression. That expression's type is made nullable when it is not
 * already.
 */
using System;

internal sealed class MemberAccessBuilder
{
    private readonly ResolvableNode root;
    private MemberAccessBuilder.ConditionalNode first;
    private MemberAccessBuilder.ConditionalNode last;

    private MemberAccessBuilder(ResolvableNode root)
    {
        this.root = root;
    }

    /// <summary>
    /// All three factories begin with a null-conditional step on target, so target must be nullable
    /// or an AggregationException is thrown; this also guarantees a node exists before Current
    /// reads last.
    /// </summary>
    internal static MemberAccessBuilder Create(ResolvableNode target, string memberName, IPropertyContainer container)
    {
        return new MemberAccessBuilder(target).AppendMember(true, memberName, container);
    }

    internal static MemberAccessBuilder CreateFromArray(ResolvableNode target, ResolvableNode[] arguments, IPropertyContainer container)
    {
        return new MemberAccessBuilder(target).AppendIndex(true, arguments, container);
    }

    internal static MemberAccessBuilder CreateWithArray(ResolvableNode target, string methodName, ResolvableNode[] arguments, IPropertyContainer container)
    {
        return new MemberAccessBuilder(target).AppendMethodCall(true, methodName, arguments, container);
    }

    internal MemberAccessBuilder AppendMember(bool nullConditional, string memberName, IPropertyContainer container)
    {
        return SetCurrent(PropertyAccessExpression.Create(PrepareTarget(nullConditional), memberName, container));
    }

    internal MemberAccessBuilder AppendIndex(bool nullConditional, ResolvableNode[] arguments, IPropertyContainer container)
    {
        return SetCurrent(ArrayTypeHolder.CreateIndex(PrepareTarget(nullConditional), arguments, container));
    }

    internal MemberAccessBuilder AppendMethodCall(bool nullConditional, string methodName, ResolvableNode[] arguments, IPropertyContainer container)
    {
        return SetCurrent(MethodAccessor.ResolveMethod(PrepareTarget(nullConditional), methodName, arguments, container));
    }

    /// <summary>
    /// Replaces the newest node's expression. A non-conditional append therefore extends the
    /// current node in place instead of adding a node.
    /// </summary>
    private MemberAccessBuilder SetCurrent(ResolvableNode expression)
    {
        last.expression = expression;
        return this;
    }

    /// <summary>
    /// A non-conditional step builds on the current expression, which needs an earlier step because
    /// Current reads last. A null-conditional step checks the previous expression, or root when no
    /// node exists yet, links a new node at the tail and returns that node's variable as the
    /// target.
    /// </summary>
    private ResolvableNode PrepareTarget(bool nullConditional)
    {
        if (!nullConditional)
        {
            return Current();
        }
        ResolvableNode target = last != null ? Current() : root;
        if (!target.IsNullable())
        {
            throw new AggregationException(string.Format("Can not use null-conditional access on a value of type '{0}'.", target.ResultType()));
        }
        // The node's variable is unnamed; its type comes from ResolveTypeDescriptor applied to the
        // target.
        MemberAccessBuilder.ConditionalNode node = new MemberAccessBuilder.ConditionalNode(VariableExpression.Create(ExpressionHelper.ResolveTypeDescriptor(target, true), (string)null));
        if (last != null)
        {
            last.next = node;
        }
        last = node;
        if (first == null)
        {
            first = node;
        }
        return last.access;
    }

    internal ResolvableNode Build()
    {
        Type resultType;
        // A non-nullable final type is passed through MakeNullable, because the whole chain can
        // yield null when any conditional step short-circuits.
        if (Current().IsNullable())
        {
            resultType = Current().ResultType();
        }
        else
        {
            resultType = ReflectionHelper3.MakeNullable(Current().ResultType());
        }
        return new MemberAccessBuilder.NullConditionalExpression(resultType, first, root, Current());
    }

    internal ResolvableNode Current()
    {
        return last.expression;
    }

    private sealed class NullConditionalExpression : ResolvableNode
    {
        private readonly MemberAccessBuilder.ConditionalNode chain;
        private readonly ResolvableNode target;
        private readonly ResolvableNode result;

        internal NullConditionalExpression(Type type, MemberAccessBuilder.ConditionalNode chain, ResolvableNode target, ResolvableNode result) : base(type)
        {
            this.chain = chain;
            this.target = target;
            this.result = result;
        }
    }

    private sealed class ConditionalNode
    {
        internal readonly VariableExpression access;
        internal ResolvableNode expression;
        internal MemberAccessBuilder.ConditionalNode next;

        internal ConditionalNode(VariableExpression access)
        {
            this.access = access;
        }
    }
}
