/*
 * Keeps loaded and failed counts, a CounterState and an ExportOptionsHolder, and publishes the
 * values of both objects in the inherited parameter bag under decoded keys. The constructor builds
 * each object before registering it and hooks change events last, because HookEvents reads both
 * objects. The counts start at zero and have only private setters, so code outside the class can
 * only read them.
 */
using System;
using SelneNo;

[TagAttribute]
internal sealed class LoadProgressView : ParameterBag
{
    private int loadedCount;
    private int failedCount;
    private CounterState progressModel;
    private ExportOptionsHolder viewport;

    /// <summary>
    ///     Default constructor
    /// </summary>
    public LoadProgressView()
    {
        SetLoadedCount(0);
        SetFailedCount(0);
        SetProgressModel(new CounterState());
        // Must follow SetProgressModel, since it reads the model back through the getter; run
        // earlier, it would throw NullReferenceException on a null field.
        SetValue(StringDecoder.DecodeString(312900609), GetProgressModel().GetValues());
        // The viewport starts from Rectangle.Empty and is registered the same way as the progress
        // model, under its own key.
        SetViewport(new ExportOptionsHolder(Rectangle.Empty));
        SetValue(StringDecoder.DecodeString(312900629), GetViewport().GetValues());
        // Runs last because it dereferences both objects; moving it above either Set call would
        // throw NullReferenceException.
        HookEvents();
    }

    public int GetLoadedCount()
    {
        return this.loadedCount;
    }

    private void SetLoadedCount(int value)
    {
        this.loadedCount = value;
    }

    public int GetFailedCount()
    {
        return this.failedCount;
    }

    private void SetFailedCount(int value)
    {
        this.failedCount = value;
    }

    public CounterState GetProgressModel()
    {
        return this.progressModel;
    }

    private void SetProgressModel(CounterState value)
    {
        this.progressModel = value;
    }

    public ExportOptionsHolder GetViewport()
    {
        return this.viewport;
    }

    private void SetViewport(ExportOptionsHolder value)
    {
        this.viewport = value;
    }

    private void HookEvents()
    {
        // Both sources share the inherited OnSourceChanged handler, so a change in either one
        // reaches the same code path.
        this.GetProgressModel().AddHandler(new EventHandler(this.OnSourceChanged));
        this.GetViewport().AddHandler(new EventHandler(this.OnSourceChanged));
    }
}
