/*
 * Base class for serializers that tracks one error at a time and reports it to the serializer
 * options. TryAddError creates the context for a new exception and passes it through
 * Serializer.Accept only while it is unhandled, then returns whether it ended up handled. The
 * context remains until a derived class calls ClearErrorContext. Asking about a different
 * exception before that call throws.
 */
using System;

internal abstract class SerializerInternalBase
{
    private FailureInfo currentErrorContext;

    internal readonly SerializerOptions Serializer;

    protected SerializerInternalBase(SerializerOptions serializer)
    {
        ArgumentGuard.NotNull(serializer, "serializer");
        Serializer = serializer;
    }

    private FailureInfo GetErrorContext(string path, Exception error)
    {
        if (currentErrorContext == null)
        {
            currentErrorContext = new FailureInfo(path, error);
        }

        if (currentErrorContext.GetError() != error)
        {
            throw new InvalidOperationException("Current error context error is different to requested error.");
        }

        return currentErrorContext;
    }

    protected void ClearErrorContext()
    {
        if (currentErrorContext == null)
        {
            throw new InvalidOperationException("Could not clear error context. Error context is already null.");
        }

        currentErrorContext = null;
    }

    protected bool TryAddError(IXmlPosition position, string path, Exception error)
    {
        FailureInfo errorContext = GetErrorContext(path, error);
        if (!errorContext.CheckHandled())
        {
            Serializer.Accept(new ElementHolder(errorContext));
        }

        return errorContext.CheckHandled();
    }
}
