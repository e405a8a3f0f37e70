/*
 * Runs a document through three ordered groups of processors supplied by a subclass (targets, then
 * operations, then items), handing each processor's output to the next one. Convert turns each
 * group into an array, resets the step counter and sets the total from the three lengths. It then
 * calls RunStage once per group, threading the current document through. After every processor,
 * RunStage counts a step and reports (completed, total) to the optional callback. The counters are
 * instance fields shared by all three stages, so concurrent Convert calls on one instance would
 * share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal abstract class ConversionPipeline3
{
    /// <summary>
    /// Total and finished step counts for the current Convert call, used only to feed the progress
    /// callback.
    /// </summary>
    private int totalSteps;
    private int completedSteps;
    /// <summary>
    /// Receives (completedSteps, totalSteps) after each processor; when null, no progress is
    /// reported.
    /// </summary>
    private Action<int, int> progressCallback;
    private readonly ConverterSettings settings;

    protected ConversionPipeline3(ConverterSettings converterSettings)
    {
        settings = converterSettings;
    }

    public Action<int, int> GetProgressCallback()
    {
        return progressCallback;
    }

    public void SetProgressCallback(Action<int, int> callback)
    {
        progressCallback = callback;
    }

    protected ConverterSettings GetConverterSettings()
    {
        return settings;
    }

    public virtual IConvertibleDocument Convert(IConvertibleDocument source, QuavaLioptions options, CancellationToken cancellationToken)
    {
        // Each group is enumerated once into an array so its length can go into the total. For
        // example, 2 targets, 1 operation and 3 items give a total of 6, and the callback sees 1/6
        // through 6/6.
        IConvertProcessor[] targets = GetTargets().ToArray();
        IConvertProcessor[] operations = GetOperations().ToArray();
        IConvertProcessor[] items = GetItems().ToArray();
        completedSteps = 0;
        totalSteps = targets.Length + operations.Length + items.Length;
        IConvertibleDocument document = source;
        // Stage order matters: operations see what the targets produced, and items see what the
        // operations produced.
        document = RunStage(targets, document, options, cancellationToken);
        document = RunStage(operations, document, options, cancellationToken);
        return RunStage(items, document, options, cancellationToken);
    }

    private IConvertibleDocument RunStage(IConvertProcessor[] processors, IConvertibleDocument source, QuavaLioptions options, CancellationToken cancellationToken)
    {
        // An empty group returns its input unchanged and reports no progress.
        if (processors.Length == 0)
        {
            return source;
        }
        IConvertibleDocument current = source;
        foreach (IConvertProcessor processor in processors)
        {
            // Cancellation is checked before each processor starts, so a cancelled token stops the
            // chain between steps.
            cancellationToken.ThrowIfCancellationRequested();
            IConvertibleDocument result = processor.Process(current, options, cancellationToken);
            if (result == null)
            {
                throw new InvalidOperationException("Operation returned a null document.");
            }
            // When a processor returns a new document, the replaced one is disposed. On the first
            // step of the first stage that is the caller's source, so the source is disposed too
            // unless it is an IStreamSet. A processor that returns its input keeps that document
            // alive.
            if (current != result && !(current is IStreamSet))
            {
                current.Dispose();
            }
            current = result;
            completedSteps++;
            GetProgressCallback()?.Invoke(completedSteps, totalSteps);
        }
        return current;
    }

    protected abstract IEnumerable<IConvertProcessor> GetTargets();

    protected abstract IEnumerable<IConvertProcessor> GetOperations();

    protected abstract IEnumerable<IConvertProcessor> GetItems();
}
