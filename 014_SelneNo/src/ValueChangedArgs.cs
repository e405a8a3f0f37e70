/*
 * Event arguments carrying an arbitrary payload object and an ExceptionHolder, both fixed at
 * construction and exposed read-only.
 */
using System;

internal sealed class ValueChangedArgs : EventArgs
{
    public ValueChangedArgs(object payload, ExceptionHolder context)
    {
        this.payload = payload;
        this.context = context;
    }

    public object Payload
    {
        get { return payload; }
    }

    public ExceptionHolder GetContext()
    {
        return context;
    }

    private readonly object payload;

    private readonly ExceptionHolder context;
}
