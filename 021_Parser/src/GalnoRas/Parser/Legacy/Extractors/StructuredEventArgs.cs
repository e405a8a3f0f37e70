using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Structured element event handle delegate.
    /// </summary>
    /// <typeparam name="T">Structured element type.</typeparam>
    /// <param name="sender">Structured element provides a document structure.</param>
    /// <param name="e">Event argments.</param>
    [System.Obsolete("This delegate is obsolete and will be available till January 2020 (v20.1)")]
    public delegate void StructuredEventHandler<T>(object sender, StructuredEventArgs<T> e) where T : StructuredElementProperties;

    /// <summary>
    /// Structured element event handle delegate.
    /// </summary>
    /// <param name="sender">Structured element provides a document structure.</param>
    /// <param name="e">Event argments.</param>
    [System.Obsolete("This delegate is obsolete and will be available till January 2020 (v20.1)")]
    public delegate void StructuredTextEventHandler(object sender, StructuredTextEventArgs e);
}
