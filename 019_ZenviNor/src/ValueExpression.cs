/// <summary>
/// Wraps a coded value as either a named type or a label expression. Codes 21 and 22 take the type
/// name. Otherwise, a function definition whose lowercased name matches one resource string becomes
/// an AnnotationLabel. Its first argument is parsed as a Corner, its optional second argument
/// becomes a handle, and the remaining arguments become elements. IsEmpty is true when neither
/// outcome happened.
/// </summary>
internal sealed class ValueExpression : TypedWrapper
{
    private readonly string name;
    private OwnedElementBase expression;

    private ValueExpression(CodedValue value)
        : base(value)
    {
        if (IsCodeTwentyOneOrTwentyTwo())
        {
            name = GetTypeName();
            return;
        }
        if ((object)GetDefinition() is FunctionExpression)
        {
            // The cast is applied to value itself, not to the result of GetDefinition.
            FunctionExpression function = (object)value as FunctionExpression;
            if (function.GetName().ToLowerInvariant() != ResourceStrings2.GetString(-923505467))
            {
                return;
            }
            CodedValue[] arguments = function.GetArguments();
            // Enum.Parse throws for text that is not a Corner name. The function needs at least
            // two arguments, or the indexing below throws.
            Corner corner = (Corner)System.Enum.Parse(typeof(Corner), ((TextIdentifier)(object)arguments[0]).GetStringValue());
            WrappedHandle handle = null;
            if (arguments[1] != null)
            {
                handle = WrappedHandle.Create(arguments[1]);
            }
            System.Collections.Generic.List<ElementWrapper> elements = new System.Collections.Generic.List<ElementWrapper>();
            // Arguments from index 2 onward become elements, so two arguments give an empty list.
            for (int index = 2; index < arguments.Length; index++)
            {
                elements.Add(ElementWrapper.Create(arguments[index]));
            }
            expression = new AnnotationLabel(corner, handle, elements);
        }
    }

    internal static ValueExpression Create(CodedValue value)
    {
        return new ValueExpression(value);
    }

    public string GetName()
    {
        return name;
    }

    public OwnedElementBase GetExpression()
    {
        return expression;
    }

    public bool IsEmpty()
    {
        // A name alone is enough for a non-empty value. Otherwise the expression decides.
        if (!string.IsNullOrEmpty(name))
        {
            return false;
        }
        return GetExpression() == null;
    }
}
