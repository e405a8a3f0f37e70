/*
 * Throws the exceptions used elsewhere in the program through paired methods. Each Throw method
 * gets its exception from a matching Create method and throws it. Every Create method is marked
 * NoInlining, so the runtime keeps its construction code out of the callers. The two PipeSetting
 * overloads name the faulty argument; the others carry fixed messages from ResourceText.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Helper class to throw exceptions.
/// </summary>
internal static class ThrowHelper
{
    [Throw]
    internal static void ThrowArgumentOutOfRange(PipeSetting argument)
    {
        throw CreateArgumentOutOfRange(argument);
    }

    /// <summary>
    /// NoInlining keeps this constructor call in its own method even when the thrower is inlined.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static ArgumentOutOfRangeException CreateArgumentOutOfRange(PipeSetting argument)
    {
        return new ArgumentOutOfRangeException(argument.ToString());
    }

    [Throw]
    internal static void ThrowArgumentNull(PipeSetting argument)
    {
        throw CreateArgumentNull(argument);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static ArgumentNullException CreateArgumentNull(PipeSetting argument)
    {
        // As above, the string becomes the paramName of ArgumentNullException.
        return new ArgumentNullException(argument.ToString());
    }

    [Throw]
    public static void ThrowInvalidOperation()
    {
        throw CreateInvalidOperation();
    }

    /// <summary>
    /// Because it is public and returns the exception, a caller can write throw
    /// ThrowHelper.CreateInvalidOperation(). The compiler then sees the throw, for example at the
    /// end of a non-void method.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidOperation()
    {
        return new InvalidOperationException(ResourceText.GetMessage16());
    }

    [Throw]
    public static void ThrowUnavailableOperation()
    {
        throw CreateUnavailableOperation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateUnavailableOperation()
    {
        // This gives the same exception type as CreateInvalidOperation with a different resource
        // message. Catch blocks therefore cannot tell these apart by type; only the message
        // differs.
        return new InvalidOperationException(ResourceText.GetMessage10());
    }

    [Throw]
    public static void ThrowInvalidState()
    {
        throw CreateInvalidState();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidState()
    {
        return new InvalidOperationException(ResourceText.GetMessage03());
    }

    [Throw]
    public static void ThrowInvalidHandle()
    {
        throw CreateInvalidHandle();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidHandle()
    {
        return new InvalidOperationException(ResourceText.GetMessage05());
    }

    [Throw]
    public static void ThrowInvalidCount()
    {
        throw CreateInvalidCount();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidCount()
    {
        return new InvalidOperationException(ResourceText.GetMessage17());
    }

    [Throw]
    public static void ThrowInvalidIndex()
    {
        throw CreateInvalidIndex();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidIndex()
    {
        return new InvalidOperationException(ResourceText.GetMessage15());
    }

    [Throw]
    public static void ThrowInvalidKey()
    {
        throw CreateInvalidKey();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidKey()
    {
        return new InvalidOperationException(ResourceText.GetMessage07());
    }

    [Throw]
    public static void ThrowInvalidValue()
    {
        throw CreateInvalidValue();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidValue()
    {
        return new InvalidOperationException(ResourceText.GetMessage06());
    }

    [Throw]
    public static void ThrowInvalidFormat()
    {
        throw CreateInvalidFormat();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidFormat()
    {
        return new InvalidOperationException(ResourceText.GetMessage01());
    }

    [Throw]
    public static void ThrowInvalidLength()
    {
        throw CreateInvalidLength();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidLength()
    {
        return new InvalidOperationException(ResourceText.GetMessage14());
    }

    [Throw]
    public static void ThrowCanceled()
    {
        throw CreateCanceled();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static OperationCanceledException CreateCanceled()
    {
        // No CancellationToken is passed, so the exception's CancellationToken property is
        // CancellationToken.None.
        return new OperationCanceledException(ResourceText.GetMessage13());
    }

    [Throw]
    public static void ThrowCanceledByToken()
    {
        throw CreateCanceledByToken();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static OperationCanceledException CreateCanceledByToken()
    {
        // Like CreateCanceled, this passes no token. Only the message differs, and the
        // CancellationToken property is still None.
        return new OperationCanceledException(ResourceText.GetMessage04());
    }

    [Throw]
    public static void ThrowInvalidPosition()
    {
        throw CreateInvalidPosition();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static InvalidOperationException CreateInvalidPosition()
    {
        return new InvalidOperationException(ResourceText.GetMessage08());
    }

    [Throw]
    public static void ThrowNotSupported()
    {
        throw CreateNotSupported();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static NotSupportedException CreateNotSupported()
    {
        // This is the only helper without arguments that throws NotSupportedException rather than
        // InvalidOperationException or OperationCanceledException.
        return new NotSupportedException(ResourceText.GetMessage18());
    }
}
