internal sealed partial class ContextInitializer : ElementBase
{
    KeyedNodeBase node;
    public ContextInitializer(KeyedNodeBase node)
    {
        this.node = node;
        // Runs after node is assigned, so the field is already set while lpc runs.
        lpc();
    }
}
