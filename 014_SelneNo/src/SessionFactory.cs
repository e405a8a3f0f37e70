/// <summary>
/// Supplies a new WipeoutVariableSettings as the builder on every call.
/// </summary>
[Tag]
internal sealed class SessionFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new WipeoutVariableSettings();
    }
}
