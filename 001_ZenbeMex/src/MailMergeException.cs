/// <summary>
/// An exception type for mail merge failures, with the standard constructors, including the
/// serialization one.
/// </summary>
[System.Serializable]
internal class MailMergeException : System.Exception
{
    public MailMergeException()
    {
    }

    public MailMergeException(string message) : base(message)
    {
    }

    public MailMergeException(string message, System.Exception innerException) : base(message, innerException)
    {
    }

    protected MailMergeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
