/// <summary>
/// Holds a list of linked files of one kind in two forms: an ordered array, and a map from each
/// file's unique id to the file. All three fields are opted into JSON serialization. Add, replace
/// and remove keep the map and the array in step, and adding or replacing first checks the file's
/// kind against the container's kind. The kind comes from the first file at construction, or is set
/// once through SetDataSourceType. WriteBody writes a header sized by GetSaveSize, then each file
/// in array order, then padding.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal abstract class DataSourceContainer : ResourceBase
{
    /// <summary>
    /// Used by the Guid indexer, and to decide whether add, replace and remove may proceed.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private System.Collections.Generic.Dictionary<System.Guid, LinkedFileBase> dataSourceDictionary;
    /// <summary>
    /// Stays default until the first constructor file or SetDataSourceType sets it.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private BoxType2 type;
    /// <summary>
    /// Write order; WriteBody and GetThirdCode walk this array, not the map.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private LinkedFileBase[] dataSources;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataSourceContainer"/> class
    /// using parameter with layer data sources.
    /// </summary>
    /// <param name="layerDataSources">The layer data sources.</param>
    internal DataSourceContainer(LinkedFileBase[] layerDataSources)
    {
        // A null argument becomes an empty list, so IsEmpty and the loops never see null.
        if (layerDataSources == null)
            layerDataSources = new LinkedFileBase[0];
        System.Collections.Generic.Dictionary<System.Guid, LinkedFileBase> dictionary = new System.Collections.Generic.Dictionary<System.Guid, LinkedFileBase>();
        dataSourceDictionary = dictionary;
        // Stored without copying, so ReplaceDataSource later writes into the array the caller
        // passed.
        dataSources = layerDataSources;
        // Only the first file sets the kind; later files are not checked here, unlike in
        // AddDataSource.
        type = layerDataSources.Length != 0 ? layerDataSources[0].GetKind() : default(BoxType2);
        foreach (LinkedFileBase dataSource in layerDataSources)
        {
            // Indexer assignment lets a repeated id overwrite the earlier map entry, while the
            // array keeps both files.
            dictionary[dataSource.GetUniqueId()] = dataSource;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this data source is empty.
    /// </summary>
    public bool IsEmpty() => dataSources.Length == 0;

    public override int GetFirstCode()
    {
        return 943868237;
    }
    public override int GetThirdCode()
    {
        // Adds eight to each file's block size; for block sizes 100 and 20 the result is 108 + 28
        // = 136.
        long size = 0L;
        foreach (LinkedFileBase dataSource in dataSources)
        {
            long blockSize = dataSource.GetBlockSize() + 8L;
            size += blockSize;
        }
        // The total is summed as a long and narrowed to int only on return.
        return (int)size;
    }
    public int GetDataSourceCount()
    {
        return GetDataSources().Length;
    }
    public override int GetFourthCode()
    {
        return 4;
    }
    /// <summary>
    /// Gets the data source type.
    /// </summary>
    internal BoxType2 GetDataSourceType() => type;
    /// <summary>
    /// Checks the layer data sources type.
    /// </summary>
    /// <param name="dataSourceType">Type of the data source.</param>
    /// <exception cref="ResourceException2">Specified data sources type does not match the type defined before.</exception>
    internal void SetDataSourceType(BoxType2 dataSourceType)
    {
        // The first call on a default kind fixes it; later calls pass only with the same kind and
        // otherwise throw.
        if (type == default(BoxType2))
            type = dataSourceType;
        else if (type != dataSourceType)
            throw new ResourceException2(StringDecoder.DecodeString(312886752));
    }
    /// <summary>
    /// Returns array of layer data sources.
    /// </summary>
    internal LinkedFileBase[] GetDataSources() => dataSources;
    /// <summary>
    /// Gets the data source with the specified identifier.
    /// </summary>
    public LinkedFileBase this[System.Guid id]
    {
        get
        {
            LinkedFileBase dataSource;
            // An unknown id yields null rather than an exception, so callers must check the
            // result.
            if (dataSourceDictionary.TryGetValue(id, out dataSource))
                return dataSource;
            return null;
        }
    }
    /// <summary>
    /// Reads the array directly, so an index outside zero to count minus one throws
    /// IndexOutOfRangeException.
    /// </summary>
    internal LinkedFileBase this[int index] { get { return dataSources[index]; } }

    public override void WriteBody(SelneNo.StreamContainer stream, int version)
    {
        // The header flag is set only for versions above 1, and the header size comes from the
        // overridable GetSaveSize.
        WriteHeaderWithFlag(stream, GetSaveSize(version), (version > 1));
        foreach (LinkedFileBase dataSource in dataSources)
        {
            dataSource.WriteTo(stream);
        }
        // Padding is computed from the stream position after the last file is written.
        PaddingHelper.PadStream(stream, stream.Position);
    }

    /// <summary>
    /// Returns GetFirstCode's value unless a subclass overrides this for a version.
    /// </summary>
    internal virtual int GetSaveSize(int version)
    {
        return GetFirstCode();
    }

    internal void AddOrReplace(LinkedFileBase dataSource)
    {
        System.Guid id = dataSource.GetUniqueId();
        // A known id is replaced and keeps its array position, while a new id is appended at the
        // end; both paths validate the kind.
        if (dataSourceDictionary.ContainsKey(id))
            ReplaceDataSource(dataSource.GetUniqueId(), dataSource);
        else
            AddDataSource(dataSource);
    }

    internal void RemoveDataSource(System.Guid id)
    {
        if (dataSourceDictionary.ContainsKey(id))
        {
            dataSourceDictionary.Remove(id);
            // The map entry goes first; the array is then rebuilt without that id.
            int lastIndex = dataSources.Length - 1;
            // Every entry with the id is left out, and the array is cut to the entries kept.
            LinkedFileBase[] result = new LinkedFileBase[lastIndex];
            int count = 0;
            for (int i = 0; i <= lastIndex; i++)
            {
                if (dataSources[i].GetUniqueId() != id)
                {
                    result[count++] = dataSources[i];
                }
            }
            // Trims the result to the number of entries actually kept.
            System.Array.Resize(ref result, count);
            dataSources = result;
        }
        else
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312886695));
        }
    }

    internal void AddDataSource(LinkedFileBase dataSource)
    {
        // The kind check runs before the duplicate check. On an empty container the kind is still
        // default, so a file of another kind throws unless SetDataSourceType ran first.
        ValidateDataSource(dataSource);
        if (!dataSourceDictionary.ContainsKey(dataSource.GetUniqueId()))
        {
            dataSourceDictionary.Add(dataSource.GetUniqueId(), dataSource);
            int length = dataSources.Length;
            // The new file takes the last slot and the old entries are copied ahead of it, keeping
            // their order.
            LinkedFileBase[] result = new LinkedFileBase[length + 1];
            result[length] = dataSource;
            for (int i = 0; i < length; i++)
            {
                result[i] = dataSources[i];
            }
            dataSources = result;
        }
        else
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312886644));
        }
    }

    internal void ReplaceDataSource(System.Guid id, LinkedFileBase dataSource)
    {
        ValidateDataSource(dataSource);
        if (dataSourceDictionary.ContainsKey(id))
        {
            // The map is written under the new file's own id, while the array loop below matches
            // on the id argument.
            dataSourceDictionary[dataSource.GetUniqueId()] = dataSource;
            for (int length = dataSources.Length, i = 0; i < length; i++)
            {
                if (dataSources[i].GetUniqueId() == id)
                {
                    dataSources[i] = dataSource;
                }
            }
        }
        else
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312886644));
        }
    }

    internal void ValidateDataSources(LinkedFileBase[] dataSourcesToCheck)
    {
        // A null array is accepted and checks nothing; otherwise every element must match the
        // container's kind.
        if (dataSourcesToCheck != null)
        {
            foreach (LinkedFileBase dataSource in dataSourcesToCheck)
            {
                ValidateDataSource(dataSource);
            }
        }
    }

    private void ValidateDataSource(LinkedFileBase dataSource)
    {
        if (type != dataSource.GetKind())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312886470));
        }
    }
}
