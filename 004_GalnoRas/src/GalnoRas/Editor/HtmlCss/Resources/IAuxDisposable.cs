/*
 * A disposable object that also reports whether it is disposed and raises a Disposed event.
 */
using System;

namespace GalnoRas.Editor.HtmlCss.Resources
{
    public interface IAuxDisposable : IDisposable
    {
        bool IsDisposed { get; }

        event EventHandler Disposed;
    }
}
