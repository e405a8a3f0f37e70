/*
 * Base for readers whose Execute asks the subclass for a ShapeGroup state through CreateState. If
 * creation throws, the exception message is logged as a layout warning, the reader is marked
 * completed and the state is set to null, so the exception goes no further. The layout service and
 * the logger both come from the LayoutContext4 given at construction.
 */
using System;

using ZenbeMex;

internal abstract class FieldReaderBase {
    private ShapeGroup state;
    private bool completed;
    private readonly bool recording;
    private readonly LayoutContext4 context;
    protected abstract ShapeGroup CreateState();
    protected FieldReaderBase(LayoutContext4 context, bool recording) {
        this.context = context;
        this.recording = recording;
    }
    /// <summary>
    /// A successful call stores the new state but leaves the completed flag as it was; only the
    /// failure path sets it.
    /// </summary>
    internal void Execute() {
        try {
            SetState(CreateState());
        } catch (System.Exception ex) {
            GetLogger().EmitWithValue(LogLevel.Warning, LogCategory.Layout, StringTable2.Lookup(-2076939731), ex.Message);
            SetCompleted(true);
            SetState(null);
        }
    }
    public ShapeGroup GetState() {
        return state;
    }
    private void SetState(ShapeGroup value) {
        state = value;
    }
    public bool IsCompleted() {
        return completed;
    }
    protected void SetCompleted(bool value) {
        completed = value;
    }
    protected bool IsRecording() {
        return recording;
    }
    protected LayoutContext4 GetContext() {
        return context;
    }
    protected GeometryBounds GetLayoutService() {
        return GetContext().Document();
    }
    protected ILogSink GetLogger() {
        return GetContext().Layout();
    }
}
