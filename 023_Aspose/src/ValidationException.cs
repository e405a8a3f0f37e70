/*
 * An exception that can carry ErrorDetails and a ComponentInfo2 array beside its message and inner
 * exception. Details come from the constructors or from SetDetails later. The items can only be
 * set through the internal SetItems, and both fields stay null until they are assigned.
 */
using System;

internal sealed partial class ValidationException : AppException {
    private ErrorDetails details;
    private ComponentInfo2[] items;

    public ValidationException(string message)
        : base(message) {
    }

    public ValidationException(string message, Exception innerException)
        : base(message, innerException) {
    }

    public ValidationException(string message, ErrorDetails details)
        : base(message) {
        this.details = details;
    }

    public ValidationException(string message, Exception innerException, ErrorDetails details)
        : base(message, innerException) {
        this.details = details;
    }

    /// <summary>
    /// Returns null unless a details-taking constructor or SetDetails supplied a value.
    /// </summary>
    public ErrorDetails GetDetails() {
        return details;
    }

    public void SetDetails(ErrorDetails details) {
        this.details = details;
    }

    internal ComponentInfo2[] GetItems() {
        return items;
    }

    /// <summary>
    /// Stores the caller's array reference, so later changes to that array show through GetItems.
    /// </summary>
    internal void SetItems(ComponentInfo2[] items) {
        this.items = items;
    }
}
