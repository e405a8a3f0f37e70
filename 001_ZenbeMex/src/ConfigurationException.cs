/// <summary>
/// An exception derived from qjh with no members of its own; its four constructors forward to the
/// matching base ones, and the protected one handles serialization.
/// </summary>
[System.Serializable]
internal sealed class ConfigurationException : qjh {
    public ConfigurationException() {
    }
    public ConfigurationException(string message) : base(message) {
    }
    public ConfigurationException(string message, System.Exception innerException) : base(message, innerException) {
    }
    protected ConfigurationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
