/*
 * Maps keys to temporary file paths, with every access made under a single lock. Register
 * overwrites an existing key, Get returns null for an unknown key, and GetKeys returns a snapshot
 * copy. Release deletes the file, logs any failure, and then drops the entry.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TempFileTracker
{
    private readonly ErrorLogger logger;
    private readonly Dictionary<string, string> files = new Dictionary<string, string>();
    private readonly object syncRoot = new object();

    public TempFileTracker(ErrorLogger logger)
    {
        this.logger = logger;
    }

    public void Register(string key, string path)
    {
        lock (syncRoot)
        {
            // The indexer replaces the path for a duplicate key instead of throwing.
            files[key] = path;
        }
    }

    public string Get(string key)
    {
        lock (syncRoot)
        {
            if (files.ContainsKey(key))
            {
                return files[key];
            }

            return null;
        }
    }

    public string[] GetKeys()
    {
        lock (syncRoot)
        {
            string[] keys = new string[files.Count];
            files.Keys.CopyTo(keys, 0);
            return keys;
        }
    }

    public void Release(string key)
    {
        lock (syncRoot)
        {
            try
            {
                // If the key is unknown, this lookup throws KeyNotFoundException. The catch below
                // logs it, and the Remove that follows does nothing.
                File.Delete(files[key]);
            }
            catch (Exception ex)
            {
                logger.aerj("Temporary file deletion error", ex);
            }

            // The entry is removed even when deletion failed, so a file that could not be deleted
            // is no longer tracked.
            files.Remove(key);
        }
    }
}
