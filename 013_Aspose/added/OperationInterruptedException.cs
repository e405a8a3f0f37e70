using System;

/// <summary>
/// Thrown when a running operation is interrupted on request.
/// </summary>
internal sealed class OperationInterruptedException : Exception
{
    public OperationInterruptedException(string message) : base(message)
    {
    }
}
