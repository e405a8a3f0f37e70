using System;

/// <summary>
/// Holds the buffer factory used as context.
/// </summary>
internal class ContextHolder : BufferProvider
{
    /// <summary>
    /// Context.
    /// </summary>
    private BufferFactory3 context;

    /// <summary>
    /// Initializes a new instance of the ContextHolder class.
    /// </summary>
    public ContextHolder()
    {
    }

    /// <summary>
    /// Gets or sets the context.
    /// </summary>
    public BufferFactory3 Context
    {
        get
        {
            return this.context;
        }
        set
        {
            // Null is rejected so a set context is never null; before the first set, though, the
            // getter returns null.
            if (value != null)
            {
                this.context = value;
                return;
            }
            throw new System.ArgumentNullException(ResourceCache.Lookup(596800539));
        }
    }
}
