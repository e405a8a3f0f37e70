using System;

internal sealed class CodecException5 : Exception
{
    /// 
    /// Initializes a new instance of the class.
    /// 
    public CodecException5()
    {
    }

    /// 
    /// Initializes a new instance of the class with a specified error message.
    /// 
    /// The error message that explains the reason for the exception.
    public CodecException5(string message)
        : base(message)
    {
    }
}
