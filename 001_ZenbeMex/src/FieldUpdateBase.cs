/*
 * Runs a field update as a fixed sequence: an optional sink is taken from the field's format, the
 * field gets fevf(true) and then fevl, the subclass's ApplyUpdate runs, and fevw's result is
 * passed to the sink.
 */
using ZenbeMex.Fields;

internal abstract class FieldUpdateBase
{
    private readonly Field field;

    private readonly bool applyFormatting;

    protected Field GetField()
    {
        return field;
    }

    protected FieldUpdateBase(Field fieldStart)
        : this(fieldStart, applyFormatting: true)
    {
    }

    protected FieldUpdateBase(Field fieldStart, bool applyFormatting)
    {
        field = fieldStart;
        this.applyFormatting = applyFormatting;
    }

    internal void Update()
    {
        // When applyFormatting is false the sink is null, so the final sink call is skipped.
        IContentSink sink = (applyFormatting ? GetField().Format.ffck().aijx() : null);
        GetField().fevf(value: true);
        GetField().fevl();
        ApplyUpdate();
        sink?.abkt(GetField().fevw());
    }

    protected abstract void ApplyUpdate();
}
