/// <summary>
/// Marks methods, and only methods, with a type argument and an optional Label string; the mark is
/// not inherited by overrides.
/// </summary>
[global::System.AttributeUsage(global::System.AttributeTargets.Method, Inherited = false)]
internal sealed class MethodBindingAttribute : global::System.Attribute
{
    private string label;

    public MethodBindingAttribute(global::System.Type type)
    {
    }

    public string Label
    {
        get
        {
            return label;
        }

        set
        {
            label = value;
        }
    }
}
