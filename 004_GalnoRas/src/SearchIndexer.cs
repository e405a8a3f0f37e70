/*
 * Indexes document bytes in the background with an extractor set to a normal index, and routes the
 * extractor's error and password events to this class. Error and finished callbacks are held as
 * multicast delegates that callers add and remove without locks. IndexBytesAsync queues an
 * IndexWork carrying the bytes and this instance on the thread pool. The password and error-list
 * fields are volatile so a value written on one thread is seen on others.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Events;

internal sealed partial class SearchIndexer
{
    private readonly CustomExtractorCollection customExtractors;
    private readonly OcrConnectorHolder indexManager;
    private readonly ErrorLogger logger;
    private readonly Extractor extractor;
    /// <summary>
    /// Handed to the extractor whenever a document asks for a password; a null value is passed
    /// through as is.
    /// </summary>
    private volatile string password;
    private volatile ErrorList errors;
    private Action<IndexEntry> errorHandlers;
    private Action finishedHandlers;

    // initialize and install event handlers
    public SearchIndexer(CustomExtractorCollection customExtractors, OcrConnectorHolder indexManager, ErrorLogger directoriesAndFilesInfo)
    {
        this.customExtractors = customExtractors;
        this.indexManager = indexManager;
        logger = directoriesAndFilesInfo;

        extractor = new Extractor();
        extractor.Settings.IndexType = GalnoRas.Search.Options.IndexType.NormalIndex;
        extractor.ErrorOccurred += OnIndexError;
        extractor.PasswordRequired += OnPasswordRequired;
    }

    /// <summary>
    /// Adds without a lock. It combines the new handler with a snapshot of the field and stores the
    /// result only if the field still holds that snapshot. Otherwise it retries with the newer
    /// value, so concurrent adds and removes are not lost.
    /// </summary>
    public void AddError(Action<IndexEntry> value)
    {
        Action<IndexEntry> value2 = errorHandlers;
        Action<IndexEntry> value4;
        do
        {
            value4 = value2;
            Action<IndexEntry> value3 = (Action<IndexEntry>)Delegate.Combine(value4, value);
            value2 = System.Threading.Interlocked.CompareExchange(ref errorHandlers, value3, value4);
        }
        while (value2 != value4);
    }

    public void RemoveError(Action<IndexEntry> value)
    {
        Action<IndexEntry> value2 = errorHandlers;
        Action<IndexEntry> value4;
        do
        {
            value4 = value2;
            // Delegate.Remove takes out the last matching entry and leaves the list unchanged when
            // the value is absent. The loop retries the same way as in AddError.
            Action<IndexEntry> value3 = (Action<IndexEntry>)Delegate.Remove(value4, value);
            value2 = System.Threading.Interlocked.CompareExchange(ref errorHandlers, value3, value4);
        }
        while (value2 != value4);
    }

    /// <summary>
    /// Uses the same compare-and-retry scheme as AddError, applied to the finished callbacks.
    /// </summary>
    public void AddFinished(Action value)
    {
        Action value2 = finishedHandlers;
        Action value4;
        do
        {
            value4 = value2;
            Action value3 = (Action)Delegate.Combine(value4, value);
            value2 = System.Threading.Interlocked.CompareExchange(ref finishedHandlers, value3, value4);
        }
        while (value2 != value4);
    }

    public void RemoveFinished(Action value)
    {
        Action value2 = finishedHandlers;
        Action value4;
        do
        {
            value4 = value2;
            Action value3 = (Action)Delegate.Remove(value4, value);
            value2 = System.Threading.Interlocked.CompareExchange(ref finishedHandlers, value3, value4);
        }
        while (value2 != value4);
    }

    // start indexing operation
    public void IndexBytesAsync(byte[] inputFile)
    {
        IndexWork work = new IndexWork();
        work.Data = inputFile;
        work.Owner = this;
        ThreadPool.QueueUserWorkItem(work.Run);
    }

    // get extractor instance by file extension
    private IFieldExtractor FindExtractor(string extension)
    {
        // Both sides are lowercased invariantly, so "PDF" matches "pdf". The first extractor in
        // collection order wins, and null means no extractor claims the extension.
        extension = extension.ToLowerInvariant();
        foreach (IFieldExtractor extractor in customExtractors)
        {
            foreach (string ext in extractor.Extensions)
            {
                if (ext.ToLowerInvariant() == extension)
                    return extractor;
            }
        }
        return null;
    }

    // on indexing error handler
    private void OnError(IndexEntry e)
    {
        // The field is copied to a local first, so a concurrent removal cannot null it between the
        // check and the call.
        Action<IndexEntry> handler = errorHandlers;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnFinished()
    {
        Action handler = finishedHandlers;
        if (handler != null)
        {
            handler();
        }
    }

    private static SearchDocument CreateDocument(byte[] buffer)
    {
        using (MemoryStream stream = new MemoryStream(buffer))
            return new SearchDocument(new FileHeader(stream), stream);
    }

    // ask for a password of a password protected document
    private void OnPasswordRequired(object sender, PasswordRequiredEventArgs args)
    {
        args.Password = password;
    }

    // give an information about an error occurred during indexing of the document
    private void OnIndexError(object sender, IndexErrorEventArgs args)
    {
        // Each message goes both to the error list and to the logger.
        errors.Add(args.Message);
        logger.LogError(args.Message);
    }

    private sealed partial class IndexWork
    {
        public byte[] Data;
        public SearchIndexer Owner;
    }
}
