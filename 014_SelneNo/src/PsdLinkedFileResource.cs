using System;
using SelneNo.FileFormats.Psd.Layers.LayerResources;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Represents a linked file layer resource.
/// </summary>
[Label]
internal sealed class PsdLinkedFileResource : LinkedLayerData
{
    /// <summary>
    /// Time at which the linked file was modified.
    /// </summary>
    private DateTime tmodify;

    /// <summary>
    /// File size, or zero if this file doesn't exist.
    /// </summary>
    private long bdlenth;

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLinkedFileResource"/> class.
    /// </summary>
    public PsdLinkedFileResource()
        : base(LinkDataSourceType.liFE)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLinkedFileResource"/> class.
    /// </summary>
    /// <param name="nDataSize">Linked data size</param>
    /// <param name="guidId">Unique identifier</param>
    /// <param name="fileName">File name</param>
    /// <param name="fileTypeName">Type of the file name</param>
    /// <param name="fileCreatorName">File creator name</param>
    public PsdLinkedFileResource(int nDataSize, Guid guidId, string fileName, string fileTypeName, string fileCreatorName)
        : base(LinkDataSourceType.liFE, nDataSize, guidId, fileName, fileTypeName, fileCreatorName)
    { }

    /// <summary>
    /// Gets the time at which the file was last modified.
    /// </summary>
    /// <exception cref="PsdImageException">The time which last modified the file can use only with liFE.</exception>
    public DateTime GetFileModified()
    {
        if (GetLinkType() != LinkDataSourceType.liFE || GetVersion() < 3)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The time which last modified the file can use only with liFE.");
        }

        return tmodify;
    }

    /// <summary>
    /// Sets the time at which the file was last modified.
    /// </summary>
    /// <exception cref="PsdImageException">The time which last modified the file can use only with liFE.</exception>
    public void SetFileModified(DateTime value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE || GetVersion() < 3)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The time which last modified the file can use only with liFE.");
        }

        tmodify = value;
    }

    /// <summary>
    /// Gets the file size, or zero if this file doesn't exist.
    /// </summary>
    /// <exception cref="PsdImageException">The asset file size can use only with liFE.</exception>
    public long GetFileSize()
    {
        if (GetLinkType() != LinkDataSourceType.liFE)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The asset file size can use only with liFE.");
        }

        return bdlenth;
    }

    /// <summary>
    /// Sets the file size.
    /// </summary>
    /// <exception cref="PsdImageException">The asset file size can use only with liFE.</exception>
    public void SetFileSize(long value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The asset file size can use only with liFE.");
        }

        bdlenth = value;
    }

    /// <summary>
    /// Gets macintosh file name.
    /// </summary>
    /// <exception cref="PsdImageException">Macintosh file name can use only with liFE and liFD.</exception>
    public string GetFileName()
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Macintosh file name can use only with liFE and liFD.");
        }

        string un = IsEmbedded() ? "uMac" : "fMac";
        return ((StringRecordObject)this[un]).GetText().TrimEnd(new char[1]);
    }

    /// <summary>
    /// Sets macintosh file name.
    /// </summary>
    /// <exception cref="PsdImageException">Macintosh file name can use only with liFE and liFD.</exception>
    public void SetFileName(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Macintosh file name can use only with liFE and liFD.");
        }

        string un = IsEmbedded() ? "uMac" : "fMac";
        ((StringRecordObject)this[un]).SetText(value + StringTable.GetString(1523033245));
    }

    /// <summary>
    /// Gets path to original file
    /// </summary>
    /// <exception cref="PsdImageException">Path to original file can use only with liFE.</exception>
    public string GetOriginalName()
    {
        if (GetLinkType() != LinkDataSourceType.liFE)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Path to original file can use only with liFE.");
        }

        return ((StringRecordObject)this["fOri"]).GetText().TrimEnd(new char[1]);
    }

    /// <summary>
    /// Sets path to original file
    /// </summary>
    /// <exception cref="PsdImageException">Path to original file can use only with liFE.</exception>
    public void SetOriginalName(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Path to original file can use only with liFE.");
        }

        ((StringRecordObject)this["fOri"]).SetText(value + StringTable.GetString(1523033245));
    }

    /// <summary>
    /// Gets Unix file name
    /// </summary>
    /// <exception cref="PsdImageException">Unix file name can use only with liFE and version equals 2.</exception>
    public string GetDescription()
    {
        if (GetLinkType() != LinkDataSourceType.liFE || IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Unix file name can use only with liFE and version equals 2.");
        }

        return ((StringRecordObject)this["fUni"]).GetText().TrimEnd(new char[1]);
    }

    /// <summary>
    /// Sets Unix file name
    /// </summary>
    /// <exception cref="PsdImageException">Unix file name can use only with liFE and version equals 2.</exception>
    public void SetDescription(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE || IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Unix file name can use only with liFE and version equals 2.");
        }

        ((StringRecordObject)this["fUni"]).SetText(value + StringTable.GetString(1523033245));
    }

    /// <summary>
    /// Gets unique file name
    /// </summary>
    /// <exception cref="PsdImageException">The unique file name can use only with liFE and version equals 3.</exception>
    public string GetOwner()
    {
        if (GetLinkType() != LinkDataSourceType.liFE || !IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The unique file name can use only with liFE and version equals 3.");
        }

        return ((StringRecordObject)this["fU32"]).GetText();
    }

    /// <summary>
    /// Sets unique file name
    /// </summary>
    /// <exception cref="PsdImageException">The unique file name can use only with liFE and version equals 3.</exception>
    public void SetOwner(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE || !IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The unique file name can use only with liFE and version equals 3.");
        }

        ((StringRecordObject)this["fU32"]).SetText(value);
    }

    /// <summary>
    /// Gets file open type
    /// </summary>
    /// <exception cref="PsdImageException">File open type can use only with liFE and version equals 3.</exception>
    public string GetFileType()
    {
        if (GetLinkType() != LinkDataSourceType.liFE || !IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("File open type can use only with liFE and version equals 3.");
        }

        return ((StringRecordObject)this["fOt3"]).GetText().TrimEnd(new char[1]);
    }

    /// <summary>
    /// Sets file open type
    /// </summary>
    /// <exception cref="PsdImageException">File open type can use only with liFE and version equals 3.</exception>
    public void SetFileType(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE || !IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("File open type can use only with liFE and version equals 3.");
        }

        ((StringRecordObject)this["fOt3"]).SetText(value + StringTable.GetString(1523033245));
    }

    /// <summary>
    /// Gets creator.
    /// </summary>
    /// <exception cref="PsdImageException">Creator can use only with liFE and version equals 3.</exception>
    public string GetFileCreator()
    {
        if (GetLinkType() != LinkDataSourceType.liFE || !IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Creator can use only with liFE and version equals 3.");
        }

        return ((StringRecordObject)this["fU33"]).GetText().TrimEnd(new char[1]);
    }

    /// <summary>
    /// Sets creator.
    /// </summary>
    /// <exception cref="PsdImageException">Creator can use only with liFE and version equals 3.</exception>
    public void SetFileCreator(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE || !IsEmbedded())
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Creator can use only with liFE and version equals 3.");
        }

        ((StringRecordObject)this["fU33"]).SetText(value + StringTable.GetString(1523033245));
    }

    /// <summary>
    /// Gets the file data text, or an empty string if it is absent.
    /// </summary>
    public string GetFileData()
    {
        if (properties.ContainsKey("lPct"))
        {
            return ((DualChildRecord)properties["lPct"]).GetRightChild().GetStringValue();
        }

        return string.Empty;
    }
}
