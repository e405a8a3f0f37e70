[System.Serializable]
internal sealed class DocumentException3 : DocumentExceptionBase
{
    /// <summary>
    /// Initializes a new instance of <see cref="DocumentException3"/>.
    /// </summary>
    public DocumentException3() { }

    /// <summary>
    /// Initializes a new instance of <see cref="DocumentException3"/>.
    /// </summary>
    public DocumentException3(string d) : base(d) { }

    /// <summary>
    /// Initializes a new instance of <see cref="DocumentException3"/>.
    /// </summary>
    public DocumentException3(string d, System.Exception e) : base(d, e) { }

    /// <summary>
    /// The runtime serializer needs this constructor to rebuild the exception, because the type is
    /// marked Serializable.
    /// </summary>
    protected DocumentException3(System.Runtime.Serialization.SerializationInfo d, System.Runtime.Serialization.StreamingContext e)
        : base(d, e)
    { }
}
