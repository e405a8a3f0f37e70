/*
 * Keeps an in-memory map from each name to the shard id that holds it, plus a list of names per
 * shard. Each shard is mirrored to a text file in the given folder, with one name per line.
 * Initialize must run first: it creates an empty list for each service's cbqc() id, sets the
 * logger and loads the files. Every public method takes the same lock, and each change rewrites
 * the file of the shard passed in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed class FileIndexCache
{
    private readonly string direktori;

    private readonly Dictionary<string, int> shardByName;

    private readonly Dictionary<int, ErrorList> namesByShard;

    private readonly ContentHolder2 shardContract;

    private readonly object syncRoot;

    private ErrorLogger errorLogger;

    public FileIndexCache(string folder, ContentHolder2 contract)
    {
        direktori = folder;
        shardContract = contract;
        shardByName = new Dictionary<string, int>();
        namesByShard = new Dictionary<int, ErrorList>();
        syncRoot = new object();
    }

    public void Initialize(ErrorLogger errorHandler)
    {
        lock (syncRoot)
        {
            errorLogger = errorHandler;
            ServiceList2 shards = shardContract.GetContent();
            int num = shards.CountServices();
            for (int i = 0; i < num; i++)
            {
                // Adding the same id twice throws, so Initialize can run only once and the service
                // ids must be distinct.
                namesByShard.Add(shards.GetServiceAt(i).cbqc(), new ErrorList());
            }
            Load();
        }
    }

    public ShardRouter CreateSnapshot()
    {
        lock (syncRoot)
        {
            ShardRouter router = new ShardRouter(shardContract);
            router.AddRange(shardByName);
            return router;
        }
    }

    public void AddKeys(string[] names, int shard)
    {
        lock (syncRoot)
        {
            for (int i = 0; i < names.Length; i++)
            {
                string resultname = names[i];
                // A name already held by any shard is skipped, so it keeps its first shard rather
                // than moving to this one.
                AddName(resultname, shard);
            }
            Save(shard);
        }
    }

    public void RemoveKeys(string[] names, int shard)
    {
        lock (syncRoot)
        {
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                RemoveName(name);
            }
            // Only this shard's file is rewritten, so callers pass the shard that holds the names.
            // A name from another shard leaves memory but stays in that shard's file until that
            // shard is next saved.
            Save(shard);
        }
    }

    public string[] GetKeys(int shard)
    {
        lock (syncRoot)
        {
            // Throws KeyNotFoundException for an id that was not among the services at Initialize.
            return namesByShard[shard].ToArray();
        }
    }

    public int GetId(string filename)
    {
        lock (syncRoot)
        {
            if (shardByName.ContainsKey(filename))
            {
                return shardByName[filename];
            }
        }
        // -1 stands for a name that no shard holds.
        return -1;
    }

    public void Reset()
    {
        lock (syncRoot)
        {
            shardByName.Clear();
            for (int i = 0; i < shardContract.GetContent().CountServices(); i++)
            {
                int num = shardContract.GetContent().GetServiceAt(i).cbqc();
                namesByShard[num].Clear();
                Save(num);
            }
        }
    }

    private string GetFilePath(int shard)
    {
        // Shard 3 maps to Indexer3.dat in the folder; the invariant culture keeps the digits
        // plain.
        return Path.Combine(direktori, "Indexer" + shard.ToString(CultureInfo.InvariantCulture) + ".dat");
    }

    private void Save(int shard)
    {
        try
        {
            using StreamWriter streamWriter = File.CreateText(GetFilePath(shard));
            foreach (KeyValuePair<string, int> item in shardByName)
            {
                if (item.Value == shard)
                {
                    streamWriter.WriteLine(item.Key);
                }
            }
        }
        catch (Exception error)
        {
            LogError(error);
        }
    }

    private void Load()
    {
        for (int i = 0; i < shardContract.GetContent().CountServices(); i++)
        {
            int num = shardContract.GetContent().GetServiceAt(i).cbqc();
            try
            {
                string text = GetFilePath(num);
                if (File.Exists(text))
                {
                    using StreamReader streamReader = File.OpenText(text);
                    string text2;
                    while ((text2 = streamReader.ReadLine()) != null)
                    {
                        // A name already loaded from an earlier shard is ignored, so on duplicates
                        // the first shard in service order wins. Lines read before an error stay
                        // loaded.
                        AddName(text2, num);
                    }
                }
            }
            catch (Exception error)
            {
                LogError(error);
            }
        }
    }

    private void LogError(Exception error)
    {
        errorLogger.aerj(error.ToString());
    }

    private void AddName(string name, int shard)
    {
        if (!shardByName.ContainsKey(name))
        {
            shardByName.Add(name, shard);
            namesByShard[shard].Add(name);
        }
    }

    private void RemoveName(string resultname)
    {
        if (shardByName.ContainsKey(resultname))
        {
            int shard = shardByName[resultname];
            shardByName.Remove(resultname);
            namesByShard[shard].Remove(resultname);
        }
    }
}
