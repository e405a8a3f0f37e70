/// <summary>
/// Read-only pairing of an arbitrary payload object with its Descriptor, both fixed at construction
/// and returned unchanged by the getters.
/// </summary>
internal sealed class TaggedDescriptor {
    private readonly object payload;
    private readonly Descriptor descriptor;

    public TaggedDescriptor(object payload, Descriptor descriptor) {
        this.payload = payload;
        this.descriptor = descriptor;
    }

    public object GetPayload() {
        return payload;
    }

    public Descriptor GetDescriptor() {
        return descriptor;
    }
}
