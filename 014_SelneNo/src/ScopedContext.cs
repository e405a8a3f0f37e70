/// <summary>
/// A style value, created only through Create, that carries its own ItemCollection6 of handlers,
/// allocated once per instance and never replaced.
/// </summary>
sealed class ScopedContext : StyleValueBase
{
    readonly ItemCollection6 handlers = new ItemCollection6();

    ScopedContext(ValueCodeBase value) : base(value)
    {
    }

    internal static ScopedContext Create(ValueCodeBase value) => new ScopedContext(value);

    public ItemCollection6 GetHandlers() => handlers;
}
