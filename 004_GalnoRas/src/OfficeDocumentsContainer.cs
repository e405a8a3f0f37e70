/*
 * Holds a document, a workbook and a presentation for one caller. Every getter and setter throws
 * ObjectDisposedException once Dispose has run. Dispose disposes the workbook and the
 * presentation, drops the document reference, marks the object disposed and raises Disposed. The
 * Disposed event keeps its handlers in a delegate that is updated without locks.
 */
using System;
using Aspose.Cells;
using Aspose.Slides;
using ZenbeMex;

internal sealed class OfficeDocumentsContainer : GalnoRas.Editor.HtmlCss.Resources.IAuxDisposable, IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Document document;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Workbook workbook;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Presentation presentation;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disposed;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private EventHandler disposedHandler;
    public Document GetDocument() {
        if (disposed) {
            throw new ObjectDisposedException("ZaldeTorocsContainer");
        }
        return document;
    }
    public void SetDocument(Document value) {
        if (disposed) {
            throw new ObjectDisposedException("ZaldeTorocsContainer");
        }
        document = value;
    }
    public Workbook GetWorkbook() {
        if (disposed) {
            throw new ObjectDisposedException("ZaldeTorocsContainer");
        }
        return workbook;
    }
    public void SetWorkbook(Workbook value) {
        if (disposed) {
            throw new ObjectDisposedException("ZaldeTorocsContainer");
        }
        workbook = value;
    }
    public Presentation GetPresentation() {
        if (disposed) {
            throw new ObjectDisposedException("ZaldeTorocsContainer");
        }
        return presentation;
    }
    public void SetPresentation(Presentation value) {
        if (disposed) {
            throw new ObjectDisposedException("ZaldeTorocsContainer");
        }
        presentation = value;
    }
    /// <summary>
    /// IsDisposed does not throw after disposal, so callers can check it before using the
    /// accessors.
    /// </summary>
    public bool IsDisposed {
        get {
            return disposed;
        }
    }
    public event EventHandler Disposed {
        add {
            // Compare-and-swap loop: the combined delegate is stored only if the field still holds
            // the value read. If another thread changed it first, current receives the new value
            // and the combine is retried on it.
            var current = disposedHandler;
            while (true) {
                var handler = current;
                var updated = (EventHandler)Delegate.Combine(handler, value);
                current = System.Threading.Interlocked.CompareExchange(ref disposedHandler, updated, handler);
                if (current == handler) {
                    break;
                }
            }
        }
        remove {
            var current = disposedHandler;
            while (true) {
                var handler = current;
                // The same loop as add, using Delegate.Remove.
                var updated = (EventHandler)Delegate.Remove(handler, value);
                current = System.Threading.Interlocked.CompareExchange(ref disposedHandler, updated, handler);
                if (current == handler) {
                    break;
                }
            }
        }
    }
    public void Dispose() {
        // A repeated call returns here, so the resources are released and the handlers are raised
        // at most once.
        if (disposed) {
            return;
        }
        // The document is only dereferenced; unlike the workbook and the presentation, it is not
        // disposed here.
        document = null;
        if (workbook != null) {
            workbook.Dispose();
            workbook = null;
        }
        if (presentation != null) {
            presentation.Dispose();
            presentation = null;
        }
        // The flag is set before the handlers run, so a handler sees IsDisposed as true and gets
        // an exception from the accessors.
        disposed = true;
        // Copying to a local means a concurrent remove cannot change the delegate between the null
        // check and the call.
        var handler = disposedHandler;
        if (handler != null) {
            handler(this, EventArgs.Empty);
        }
    }
}
