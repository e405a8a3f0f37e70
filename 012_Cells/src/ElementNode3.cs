/*
 * Holds an optional ElementPayload that GetPayload creates from Source on first request, after
 * which HasNoPayload is false; Process writes the element, adds an id attribute only when a
 * payload exists, and lets the payload write itself after bxzu.
 */
#nullable disable
internal sealed class ElementNode3 : IdentifiedItem
{
    private ElementPayload payload;

    internal ElementPayload GetPayload()
    {
        if (this.payload == null)
            this.payload = new ElementPayload(this.Source);
        return this.payload;
    }

    internal void SetPayload(ElementPayload value) => this.payload = value;

    internal bool HasNoPayload() => this.payload == null;

    public override void Process(ITableWriter writer)
    {
        writer.bxzt((IdentifiedItem) this);
        writer.boew();
        if (this.payload != null)
            writer.boet(StringPool.Lookup(-187831090), this.payload.GetIdText());
        writer.boex();
        writer.bxzu();
        if (this.payload == null)
            return;
        this.payload.Process(writer);
    }
}
