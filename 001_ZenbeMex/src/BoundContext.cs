/// <summary>
/// Marks a position, passing zero for both other base values, and keeps a ghh context that
/// GetContext returns.
/// </summary>
internal sealed class BoundContext : KashidaSpan {

    internal BoundContext(int position, ghh context) : base(position, 0, 0) {
        this.context = context;
    }

    internal ghh GetContext() {
        return context;
    }

    private readonly ghh context;

}
