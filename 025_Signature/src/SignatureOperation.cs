using System;
using System.IO;
using System.Threading;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Handler;
using GalnoRas.Signature.Options;

/// <summary>
/// Base for one document operation. It holds the loaded document, its options and progress state,
/// and raises start, progress and complete events. Dispose resets the load options' size to zero.
/// </summary>
internal class SignatureOperation : IDisposable
{

    #region Fields

    /// <summary>
    /// The document name.
    /// </summary>
    private String tempPath;

    private Object documentInstance;

    /// <summary>
    /// Document type for current handler
    /// </summary>
    private FileFormat currentDocumentType;

    /// <summary>
    /// The configuration.
    /// </summary>
    private SignatureConfig config;

    /// <summary>
    /// The signature document.
    /// </summary>
    private SignatureDocument resultContainer;

    /// <summary>
    /// The load options.
    /// </summary>
    private LoadOptions loadOptions;

    /// <summary>
    /// Process state
    /// </summary>
    private ProcessState progressEventArgs;

    /// <summary>
    /// Supplies the page count. When it is null, CalculatePageCount reports a single page.
    /// </summary>
    private ISaveHandler currentController;

    private ProcessStartEventHandler processStartEventHandler;

    private ProcessProgressEventHandler processProgressEventHandler;

    private ProcessCompleteEventHandler processCompleteEventHandler;


    #endregion

    #region Properties

    /// <summary>
    /// document name
    /// </summary>
    internal String GetDocumentName()
    {
        return tempPath;
    }

    internal void SetDocumentName(String value)
    {
        tempPath = value;
    }

    /// <summary>
    /// instance object abstraction
    /// </summary>
    internal Object GetDocument()
    {
        return documentInstance;
    }

    internal void SetDocument(Object value)
    {
        documentInstance = value;
    }

    /// <summary>
    /// document type
    /// </summary>
    internal FileFormat GetSource()
    {
        return currentDocumentType;
    }

    internal void SetSource(FileFormat value)
    {
        currentDocumentType = value;
    }

    /// <summary>
    /// Document's configuration parameters
    /// </summary>
    internal SignatureConfig GetConfig()
    {
        return config;
    }

    internal void SetConfig(SignatureConfig value)
    {
        config = value;
    }

    /// <summary>
    /// Signature document
    /// </summary>
    internal SignatureDocument GetHandler()
    {
        return resultContainer;
    }

    internal void SetHandler(SignatureDocument value)
    {
        resultContainer = value;
    }

    /// <summary>
    /// document load options
    /// </summary>
    internal LoadOptions GetLoadOptions()
    {
        return loadOptions;
    }

    internal void SetLoadOptions(LoadOptions value)
    {
        loadOptions = value;
    }

    /// <summary>
    /// Handler's process state
    /// </summary>
    internal ProcessState GetProcessState()
    {
        return progressEventArgs;
    }

    internal void SetProcessState(ProcessState value)
    {
        progressEventArgs = value;
    }

    internal ISaveHandler GetPageCounter()
    {
        return currentController;
    }

    internal void SetPageCounter(ISaveHandler value)
    {
        currentController = value;
    }

    /// <summary>
    /// Fixed page count
    /// </summary>
    internal int GetFixedPageCount()
    {
        return this.CalculateFixedPageCount();
    }

    /// <summary>
    /// Page count
    /// </summary>
    internal int GetPageCount()
    {
        return this.CalculatePageCount();
    }

    #endregion

    #region Page count

    /// <summary>
    /// Calculates the fixed page count
    /// </summary>
    internal virtual int CalculateFixedPageCount()
    {
        // The base returns 0. ValidateStreamLength compares the load count against this value, so
        // subclasses override it with their fixed page total.
        return 0;
    }

    /// <summary>
    /// Calculates the page count
    /// </summary>
    internal virtual int CalculatePageCount()
    {
        // Documents without a page counter are treated as one page.
        int value = 1;
        if (this.GetPageCounter() != null)
        {
            value = this.GetPageCounter().GetPageCount();
        }

        return value;
    }

    #endregion

    #region Dispose

    /// <summary>
    /// The finalize process.
    /// </summary>
    internal virtual void OnFinalizeState()
    {
    }

    /// <summary>
    /// Virtual dispose method of document info
    /// </summary>
    internal virtual void ClearData()
    {
        // Clear size
        this.GetLoadOptions().SetSizeInMegabytes(0d);
    }

    /// <summary>
    /// The dispose.
    /// </summary>
    public void Dispose()
    {
        // Runs the managed cleanup, then suppresses finalization because the cleanup has already
        // run.
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The dispose.
    /// </summary>
    /// <param name="disposing">
    /// The disposing.
    /// </param>
    protected virtual void ReleaseResources(bool disposing)
    {
        // The base ClearData dereferences the load options, so disposing before SetLoadOptions
        // throws NullReferenceException.
        if (disposing)
        {
            // Dispose data
            this.ClearData();
        }
    }

    /// <summary>
    /// Reading from stream
    /// </summary>
    /// <param name="stream">document stream</param>
    internal virtual void ValidateStreamLength(System.IO.Stream stream, int start)
    {
        this.GetLoadOptions().SetLoadCount(start);
        // Size is measured from the stream only while it is still 0. A size set by an earlier call
        // is kept, and ClearData resets it so the next load measures again.
        if (this.GetLoadOptions().GetSizeInMegabytes().Equals(0d))
        {
            this.GetLoadOptions().SetSizeFromStream(stream);
        }

        // The limit check runs before the page comparison, so a limit failure is reported first.
        // GetFixedPageCount recalculates on every call, so overrides run twice here.
        EvaluationLimits.ValidateLimits(start, this.GetFixedPageCount());
        if (start < this.GetFixedPageCount())
        {
            // Reached when the load count is below the fixed page count. With the base fixed count
            // of 0, a non-negative start never reaches it.
            this.LogMessage(StringDecryptor.GetString(-2029199570), new String[0]);
        }
    }

    /// <summary>
    /// The throw excep.
    /// </summary>
    /// <param name="resourceName">
    /// The resource Name.
    /// </param>
    /// <param name="collection">
    /// The collection.
    /// </param>
    internal void LogMessage(String resourceName, String[] collection)
    {
        SignatureErrors.ThrowFormatted(resourceName, collection);
    }

    #endregion

    #region Events

    /// <summary>
    /// when the sign starting we can do something (include reset parameters)
    /// </summary>
    public void AddProcessStartHandler(ProcessStartEventHandler handler)
    {
        // Lock-free add. Combine onto a snapshot, publish it with CompareExchange, and retry if
        // another thread changed the field in between, so concurrent adds and removes are not
        // lost.
        ProcessStartEventHandler handlerTmp = processStartEventHandler;
        ProcessStartEventHandler handlerWas;
        do
        {
            handlerWas = handlerTmp;
            ProcessStartEventHandler handlerNew = (ProcessStartEventHandler)Delegate.Combine(handlerWas, handler);
            handlerTmp = Interlocked.CompareExchange(ref processStartEventHandler, handlerNew, handlerWas);
        } while (handlerTmp != handlerWas);
    }

    /// <summary>
    /// when the sign starting we can do something (include reset parameters)
    /// </summary>
    public void RemoveProcessStartHandler(ProcessStartEventHandler handler)
    {
        // Same compare-and-swap loop as the add. Removing a handler that is not subscribed leaves
        // the list unchanged.
        ProcessStartEventHandler handlerTmp = processStartEventHandler;
        ProcessStartEventHandler handlerWas;
        do
        {
            handlerWas = handlerTmp;
            ProcessStartEventHandler handlerNew = (ProcessStartEventHandler)Delegate.Remove(handlerWas, handler);
            handlerTmp = Interlocked.CompareExchange(ref processStartEventHandler, handlerNew, handlerWas);
        } while (handlerTmp != handlerWas);
    }

    /// <summary>
    /// Sign process progress
    /// </summary>
    public void AddProcessProgressHandler(ProcessProgressEventHandler handler)
    {
        // Same retry loop as AddProcessStartHandler.
        ProcessProgressEventHandler handlerTmp = processProgressEventHandler;
        ProcessProgressEventHandler handlerWas;
        do
        {
            handlerWas = handlerTmp;
            ProcessProgressEventHandler handlerNew = (ProcessProgressEventHandler)Delegate.Combine(handlerWas, handler);
            handlerTmp = Interlocked.CompareExchange(ref processProgressEventHandler, handlerNew, handlerWas);
        } while (handlerTmp != handlerWas);
    }

    /// <summary>
    /// Sign process progress
    /// </summary>
    public void RemoveProcessProgressHandler(ProcessProgressEventHandler handler)
    {
        // Same retry loop as RemoveProcessStartHandler.
        ProcessProgressEventHandler handlerTmp = processProgressEventHandler;
        ProcessProgressEventHandler handlerWas;
        do
        {
            handlerWas = handlerTmp;
            ProcessProgressEventHandler handlerNew = (ProcessProgressEventHandler)Delegate.Remove(handlerWas, handler);
            handlerTmp = Interlocked.CompareExchange(ref processProgressEventHandler, handlerNew, handlerWas);
        } while (handlerTmp != handlerWas);
    }

    /// <summary>
    /// Sign process complete
    /// </summary>
    public void AddProcessCompleteHandler(ProcessCompleteEventHandler handler)
    {
        // Same retry loop as AddProcessStartHandler.
        ProcessCompleteEventHandler handlerTmp = processCompleteEventHandler;
        ProcessCompleteEventHandler handlerWas;
        do
        {
            handlerWas = handlerTmp;
            ProcessCompleteEventHandler handlerNew = (ProcessCompleteEventHandler)Delegate.Combine(handlerWas, handler);
            handlerTmp = Interlocked.CompareExchange(ref processCompleteEventHandler, handlerNew, handlerWas);
        } while (handlerTmp != handlerWas);
    }

    /// <summary>
    /// Sign process complete
    /// </summary>
    public void RemoveProcessCompleteHandler(ProcessCompleteEventHandler handler)
    {
        // Same retry loop as RemoveProcessStartHandler.
        ProcessCompleteEventHandler handlerTmp = processCompleteEventHandler;
        ProcessCompleteEventHandler handlerWas;
        do
        {
            handlerWas = handlerTmp;
            ProcessCompleteEventHandler handlerNew = (ProcessCompleteEventHandler)Delegate.Remove(handlerWas, handler);
            handlerTmp = Interlocked.CompareExchange(ref processCompleteEventHandler, handlerNew, handlerWas);
        } while (handlerTmp != handlerWas);
    }

    #endregion

    /// <summary>
    /// Initialize progress arguments
    /// </summary>
    /// <param name="message">Progress message</param>
    /// <param name="total">Total for single operation</param>
    internal void StartProcess(String message, int total)
    {
        // The message is stored as the document name. A fresh ProcessState replaces any previous
        // one, so every call restarts the counts at the given total.
        this.SetDocumentName(message);
        this.SetProcessState(new ProcessState());
        this.GetProcessState().Start(this.GetDocumentName(), total);
        ProcessStartEventArgs args = this.GetProcessState().CreateStartEventArgs();
        if (this.processStartEventHandler != null)
        {
            this.processStartEventHandler(this, args);
        }
    }

    /// <summary>
    /// Report signing progress
    /// </summary>
    internal void RaiseProgress()
    {
        // Does nothing until StartProcess has created a process state.
        if (this.GetProcessState() != null)
        {
            // The state advances before the args are built, so handlers see the count including
            // this step.
            this.GetProcessState().Advance();
            ProcessProgressEventArgs progressArgs = this.GetProcessState().CreateProgressEventArgs();
            if (this.processProgressEventHandler != null)
            {
                this.processProgressEventHandler(this, progressArgs);
            }
        }
    }

    /// <summary>
    /// Finish signing process
    /// </summary>
    internal void RaiseComplete()
    {
        if (this.GetProcessState() != null)
        {
            // Complete is applied before the args are created, so the args are built from the
            // finished state.
            this.GetProcessState().Complete();
            ProcessCompleteEventArgs processCompleteEventArgs = this.GetProcessState().CreateCompleteEventArgs();
            if (this.processCompleteEventHandler != null)
            {
                this.processCompleteEventHandler(this, processCompleteEventArgs);
            }
        }
    }
}
