/// <summary>
/// A serializable exception with the standard constructors, including the one that rebuilds it from
/// SerializationInfo.
/// </summary>
[System.Serializable]
internal sealed class RenderException2 : System.Exception {
    public RenderException2() {
    }

    public RenderException2(string message) : base(message) {
    }

    public RenderException2(string message, System.Exception innerException) : base(message, innerException) {
    }

    protected RenderException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
