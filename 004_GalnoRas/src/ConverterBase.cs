/*
 * Holds the three objects a conversion works from: a loader, a document session and options. All
 * three are fixed at construction and exposed through plain getters. Disposal releases only the
 * session and leaves the loader and options alone.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal abstract class ConverterBase : IConversionSession, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IConvertibleDocument session;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Conversion.Options.Convert.QuavaLioptions options;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ConversionLoader source;

    protected ConverterBase(ConversionLoader source, IConvertibleDocument session, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
    {
        this.session = session;
        this.options = options;
        this.source = source;
    }

    [SpecialName]
    public IConvertibleDocument Session()
    {
        IConvertibleDocument session = this.session;
        return session;
    }

    [SpecialName]
    public GalnoRas.Conversion.Options.Convert.QuavaLioptions Options()
    {
        GalnoRas.Conversion.Options.Convert.QuavaLioptions options = this.options;
        return options;
    }

    [SpecialName]
    public ConversionLoader Source()
    {
        ConversionLoader source = this.source;
        return source;
    }

    /// <summary>
    /// Only the disposing path releases the session. A false flag returns at once, and a null
    /// session is skipped.
    /// </summary>
    protected virtual void Dispose4(bool disposing)
    {
        if (!disposing)
        {
            return;
        }
        IConvertibleDocument session = this.Session();
        if (session == null)
        {
            return;
        }
        session.Dispose();
    }

    public void Dispose()
    {
        this.Dispose4(true);
        // Suppressing finalization follows the standard dispose pattern; the class declares no
        // finalizer of its own.
        GC.SuppressFinalize(this);
    }
}
