/// <summary>
/// Dispatches property values to their resolvers and to the declaration handler.
/// </summary>
internal sealed class PropertyDispatcher : IPropertyWriter
{
    /// <summary>
    /// The declaration handler.
    /// </summary>
    private DeclarationBlock handler;

    /// <summary>
    /// The parse context.
    /// </summary>
    private ParseContext context;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyDispatcher"/> class.
    /// </summary>
    /// <param name="context">The parse context.</param>
    /// <param name="node">The node, possibly null.</param>
    public PropertyDispatcher(ParseContext context, BaseNode node)
    {
        this.context = context;
        // With a node, declarations go through a ContextConverter with a fresh ItemTable. Without
        // one, they go to a DirectHandler.
        if (node != null)
        {
            handler = new ContextConverter(new ItemTable(context), node, context);
        }
        else
        {
            handler = new DirectHandler(context);
        }
    }

    /// <summary>
    /// Gets the declaration handler.
    /// </summary>
    /// <returns>The handler.</returns>
    public DeclarationBlock GetHandler()
    {
        return handler;
    }

    /// <summary>
    /// Writes a property value.
    /// </summary>
    /// <param name="name">The property name.</param>
    /// <param name="value">The value.</param>
    /// <param name="important">The importance flag.</param>
    public void WriteProperty(string name, Context2 value, bool important)
    {
        // The lookup uses the lowercase invariant form, so property names match regardless of
        // case.
        int index = context.IndexOfProperty(name.ToLowerInvariant());
        if (index != -1)
        {
            BaseFontResolver resolver = context.GetResolver(index);
            // Longhands are parsed and stored here. Shorthands go to their binder together with
            // this dispatcher, not to the handler.
            if (!context.IsShorthand(index))
            {
                ValueBase parsed = resolver.CreateExpression(value, context);
                // Unless the parsed code is 2, the value must be a single term. Any trailing term
                // throws.
                if (parsed.GetCode() != 2)
                {
                    if (value.GetNext() != null)
                    {
                        throw ErrorFactory.CreateValueError(name);
                    }
                }

                handler.SetProperty(index, parsed, important);
                return;
            }

            ((object)resolver as PropertyBinderBase).ApplyValue(context, this, value, important);
            return;
        }

        // An unknown property is recorded as an error, not thrown, so parsing continues.
        context.GetErrors().Add(new DecodeException2(string.Format(StringDecoder.DecodeString(312638538), name)));
    }
}
