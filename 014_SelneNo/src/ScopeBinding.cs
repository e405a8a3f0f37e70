/*
 * Pairs a StrokeDescriptor with a ColorHolder, both set once in the constructor; the private
 * setters keep them fixed from outside the class.
 */
#nullable disable

[TagAttribute]
internal sealed class ScopeBinding
{
    private StrokeDescriptor scope;
    private ColorHolder binding;

    public ScopeBinding(StrokeDescriptor scope, ColorHolder binding)
    {
        SetScope(scope);
        SetBinding(binding);
    }

    public StrokeDescriptor GetScope()
    {
        return scope;
    }

    private void SetScope(StrokeDescriptor value)
    {
        scope = value;
    }

    public ColorHolder GetBinding()
    {
        return binding;
    }

    private void SetBinding(ColorHolder value)
    {
        binding = value;
    }
}
