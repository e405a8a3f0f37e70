/*
 * Extends the document session with zoom, undo, redo and clear operations. Zoom changed, undone
 * and redone handlers take EventArgs. Zooming, undoing, redoing and clearing handlers take pdu. No
 * removal members are declared.
 */
using System;

internal interface IEditableSession : IDocumentSession, IDisposable
{
    void GetZoom();

    void SetZoom(double zoom);

    void Undo();

    void Redo();

    void AddZoomChangedHandler(EventHandler<EventArgs> handler);

    void AddUndoneHandler(EventHandler<EventArgs> handler);

    void AddRedoneHandler(EventHandler<EventArgs> handler);

    void Clear(EventHandler<EventArgs> handler);

    void AddZoomingHandler(EventHandler<pdu> handler);

    void AddUndoingHandler(EventHandler<pdu> handler);

    void AddRedoingHandler(EventHandler<pdu> handler);

    void AddClearingHandler(EventHandler<pdu> handler);
}
