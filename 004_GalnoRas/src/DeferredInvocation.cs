/// <summary>
/// A node whose value comes from an invocation or from a holder.
/// </summary>
internal abstract class DeferredInvocation : ResolvableNode
{
    /// <summary>
    /// The target node of the invocation.
    /// </summary>
    private readonly ResolvableNode target;

    /// <summary>
    /// The invocation.
    /// </summary>
    private readonly InvocationBase invocation;

    /// <summary>
    /// The argument nodes.
    /// </summary>
    private readonly ResolvableNode[] arguments;

    /// <summary>
    /// The holder used when there is no invocation.
    /// </summary>
    private readonly IObjectHolder holder;

    /// <summary>
    /// Indicates whether the value is null.
    /// </summary>
    private readonly bool isNull;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeferredInvocation"/> class.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="target">The target node.</param>
    /// <param name="invocation">The invocation.</param>
    /// <param name="arguments">The argument nodes.</param>
    /// <param name="holder">The holder.</param>
    /// <param name="isNull">Whether the value is null.</param>
    private DeferredInvocation(System.Type type, ResolvableNode target, InvocationBase invocation, ResolvableNode[] arguments, IObjectHolder holder, bool isNull)
        : base(type)
    {
        this.target = target;
        this.invocation = invocation;
        this.arguments = arguments;
        this.holder = holder;
        this.isNull = isNull;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public override object Object()
    {
        // The null flag wins over the invocation and the holder in every getter of this node.
        if (this.isNull)
        {
            return null;
        }

        // There are three sources in order: the invocation with argument nodes, the invocation on
        // the target's value, and the holder. The holder is used only when there is no invocation,
        // so it must be set in that case.
        if (this.invocation != null)
        {
            if (this.arguments != null)
            {
                return ExpressionHelper.InvokeWithArguments(this.invocation, this.target, this.arguments);
            }

            // A missing target gives a null instance to Invoke. The target is evaluated again on
            // every call; nothing is cached.
            object instance = this.target != null ? this.target.Object() : null;
            return this.invocation.Invoke(instance);
        }

        return this.holder.Object();
    }

    /// <summary>
    /// Gets the constant value.
    /// </summary>
    /// <returns>The constant value.</returns>
    public override object GetConstantValue()
    {
        if (this.isNull)
        {
            return null;
        }

        // The constant comes from the same source Object() would use: the holder without an
        // invocation, otherwise the invocation's options.
        return this.GetExpressionTarget().GetConstantValue();
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <returns>The default value.</returns>
    public override object GetDefaultValue()
    {
        if (this.isNull)
        {
            return null;
        }

        return this.GetExpressionTarget().GetDefaultValue();
    }

    /// <summary>
    /// Gets the target that provides constant and default values.
    /// </summary>
    /// <returns>The expression target.</returns>
    private ExpressionTarget GetExpressionTarget()
    {
        // Object(), GetConstantValue and GetDefaultValue must agree on this choice. If the order
        // here changes, it must also change in Object().
        if (this.invocation == null)
        {
            return this.holder;
        }

        return this.invocation.GetOptions();
    }

    /// <summary>
    /// Checks whether the value is null.
    /// </summary>
    /// <returns><c>true</c> if the value is null.</returns>
    internal override bool IsNullValue()
    {
        return this.isNull;
    }

    /// <summary>
    /// Checks whether the node is valid.
    /// </summary>
    /// <returns>The null flag.</returns>
    public override bool IsValid()
    {
        return this.isNull;
    }

    /// <summary>
    /// Evaluates the node.
    /// </summary>
    /// <returns>The evaluated value.</returns>
    internal override object EvaluateBase()
    {
        if (this.isNull)
        {
            return null;
        }

        // Base evaluation only runs for non-null nodes.
        return base.EvaluateBase();
    }

    /// <summary>
    /// Checks whether the node is nullable.
    /// </summary>
    /// <returns>The null flag.</returns>
    internal override bool IsNullable()
    {
        return this.isNull;
    }
}
