/*
 * Carries either a successful document-info value or a failure status. Failures are shared static
 * instances for each T0, built through the status-only constructor, which refuses Success.
 * Successes come only from Success, which rejects null. GetValue throws unless the status is
 * Success, so callers check GetStatus first.
 */
using System;

internal sealed class OperationResult3<T0> where T0 : GalnoRas.Editor.Metadata.IDocumentInfo
{
    private readonly T0 value;

    private readonly OperationResult2 status;

    private OperationResult3(OperationResult2 status)
    {
        this.value = default(T0);
        if (status == OperationResult2.Success)
        {
            // This check keeps a Success result from ever being built without a value.
            throw new InvalidOperationException("Internal error - This constructor is only for the failed results");
        }
        this.status = status;
    }

    private OperationResult3(T0 value, OperationResult2 status)
    {
        this.value = value;
        this.status = status;
    }

    /// <summary>
    /// One instance per closed T0 is reused for every failure of this kind.
    /// </summary>
    internal static readonly OperationResult3<T0> FailedResult = new OperationResult3<T0>(OperationResult2.Failed);

    internal static readonly OperationResult3<T0> PasswordProtectedResult = new OperationResult3<T0>(OperationResult2.PasswordProtected);

    public OperationResult2 GetStatus()
    {
        return this.status;
    }

    public T0 GetValue()
    {
        if (this.status != OperationResult2.Success)
        {
            throw new InvalidOperationException(string.Format("Internal error - Cannot obtain a result of success when actual status is '{0}'", this.status));
        }
        return this.value;
    }

    internal static OperationResult3<T0> Success(T0 success)
    {
        if (success == null)
        {
            throw new ArgumentNullException("success");
        }
        return new OperationResult3<T0>(success, OperationResult2.Success);
    }
}
