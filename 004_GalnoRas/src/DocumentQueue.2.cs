using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Document queue manager backed by temporary files.
/// </summary>
internal sealed class DocumentQueue
{
    /// <summary>
    /// The list keeps FIFO order and the map finds list nodes by key. Both must change together
    /// under documentsLock.
    /// </summary>
    private readonly string tempPath;
    private readonly TempFileAllocator tempFileAllocator;
    private readonly ErrorLogger errorLogger;
    private readonly LinkedList<CacheEntry> documentDataList = new LinkedList<CacheEntry>();
    private readonly Dictionary<string, LinkedListNode<CacheEntry>> documentDataMap = new Dictionary<string, LinkedListNode<CacheEntry>>();
    private readonly object documentsLock = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentQueue"/> class.
    /// </summary>
    /// <param name="tempPath">Path to the directory where to save temporary files.</param>
    /// <param name="tempFileAllocator">Temporary file allocator.</param>
    /// <param name="errorLogger">Error logger.</param>
    public DocumentQueue(string tempPath, TempFileAllocator tempFileAllocator, ErrorLogger errorLogger)
    {
        this.tempPath = tempPath;
        this.tempFileAllocator = tempFileAllocator;
        this.errorLogger = errorLogger;
    }

    /// <summary>
    /// Returns document descriptors.
    /// </summary>
    /// <returns></returns>
    public CacheEntry[] ToArray()
    {
        lock (this.documentsLock)
        {
            CacheEntry[] result = new CacheEntry[this.documentDataMap.Count];
            int i = 0;
            // Follows the map's enumeration order, which is not guaranteed to be queue order.
            foreach (var item in this.documentDataMap.Values)
            {
                result[i] = item.Value;
                i++;
            }

            return result;
        }
    }

    /// <summary>
    /// Enqueues the document.
    /// </summary>
    /// <param name="document">The document.</param>
    public void Enqueue(DocumentReference document)
    {
        // The file is written outside the lock so disk I/O does not block other callers. Keys must
        // be unique, because Dictionary.Add throws on a duplicate.
        string documentPath = FileHelper2.WriteWithRetry(document.bduy(), tempPath, tempFileAllocator, errorLogger);
        var documentKey = document.bduw().DocumentKey;
        lock (this.documentsLock)
        {
            var documentData = new CacheEntry(documentPath, documentKey);
            var node = this.documentDataList.AddLast(documentData);
            this.documentDataMap.Add(documentKey, node);
        }
    }

    /// <summary>
    /// Dequeues the document.
    /// </summary>
    /// <returns></returns>
    public DocumentReference Dequeue()
    {
        string documentPath;
        lock (this.documentsLock)
        {
            // An empty queue returns null rather than throwing.
            if (this.documentDataList.Count == 0)
            {
                return null;
            }

            var documentData = this.documentDataList.First.Value;
            documentPath = documentData.akum();
            this.documentDataList.RemoveFirst();
            this.documentDataMap.Remove(documentData.akun());
        }

        // The file is read after the lock is released, so slow reads do not hold it.
        return new DocumentReference(FileHelper2.ReadWithRetry(documentPath, errorLogger, true));
    }

    /// <summary>
    /// Dequeues document by key with the removal of the file.
    /// </summary>
    /// <param name="key">The document key.</param>
    /// <returns>Document instance.</returns>
    /// <exception cref="System.InvalidOperationException">When there is no such document in the queue.</exception>
    public DocumentReference TakeByKey(string key)
    {
        string documentPath;
        lock (this.documentsLock)
        {
            // An unknown key throws here, while TryRemove returns false instead.
            if (!this.documentDataMap.ContainsKey(key))
            {
                throw new InvalidOperationException("There is no such document in the queue: " + key);
            }

            var node = this.documentDataMap[key];
            documentPath = node.Value.akum();
            this.documentDataMap.Remove(key);
            this.documentDataList.Remove(node);
        }

        return new DocumentReference(FileHelper2.ReadWithRetry(documentPath, errorLogger, true));
    }

    /// <summary>
    /// Removes the document from the queue, also removes the file.
    /// </summary>
    /// <param name="key">The document key.</param>
    /// <returns>
    /// True if the document is found and removed, false if the document is not found.
    /// </returns>
    public bool TryRemove(string key)
    {
        string documentPath;
        lock (this.documentsLock)
        {
            if (!this.documentDataMap.ContainsKey(key))
            {
                return false;
            }

            var node = this.documentDataMap[key];
            documentPath = node.Value.akum();
            this.documentDataMap.Remove(key);
            this.documentDataList.Remove(node);
        }

        // The file is deleted outside the lock, after the entry has been removed.
        FileHelper2.DeleteFile(documentPath, errorLogger);
        return true;
    }

    /// <summary>
    /// Checks if there is a document with the specified key.
    /// </summary>
    /// <param name="key">The document key.</param>
    /// <returns></returns>
    public bool Contains(string key)
    {
        lock (this.documentsLock)
        {
            return documentDataMap.ContainsKey(key);
        }
    }
}
