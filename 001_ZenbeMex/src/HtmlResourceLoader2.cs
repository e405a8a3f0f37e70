/*
 * Loads an HTML package into a document. The stream is wrapped in MemoryBuffer2, and LoadContent
 * unpacks its packed data and feeds it to an HtmlLoader that exports hidden text. This object
 * passes itself to ResourceLoader3 as the callback, and ResourceLoading resolves base64-style URIs
 * to images held in the package's resource table.
 */
using System.Diagnostics;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class HtmlResourceLoader2 : DocumentPatcher, IResourceLoadingCallback
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MemoryBuffer2 mPackageProvider;

    internal HtmlResourceLoader2(Stream stream, Document doc)
        : base(doc)
    {
        mPackageProvider = new MemoryBuffer2(stream);
    }

    /// <summary>
    /// Every request returns UserProvided. A URI that is not base64-style, has a non-positive
    /// index, or whose image cannot be read gets null data.
    /// </summary>
    public override ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
    {
        if (IsBase64Uri(args.Uri))
        {
            int index = GetIndexFromBase64Uri(args.Uri);

            // Indices in the URI are one-based, so index 3 reads image slot 2.
            if (index > 0)
            {
                byte[] data = ReadImage(index - 1);

                if (data != null)
                {
                    args.SetData(data);

                    return ResourceLoadingAction.UserProvided;
                }
            }
        }

        args.SetData(null);

        return ResourceLoadingAction.UserProvided;
    }

    protected override void PrepareSource()
    {
        mPackageProvider.UnpackPackage();
    }

    protected override void LoadContent()
    {
        ResourceLoader3 callback = new ResourceLoader3(this, GetDocument().WarningCallback);
        HtmlLoader loader = new HtmlLoader(new ExportOptions3() { exportHiddenText = true }, LoadFormat.Html, callback);
        byte[] packedData = mPackageProvider.GetPackedData();

        using (Stream stream = new MemoryStream(mPackageProvider.UnpackPackage(packedData)))
        {
            loader.Load(stream, GetResourceInfo().GetImages(), GetDocument(), false);
        }
    }

    protected override byte[] ReadImage(int index)
    {
        // The image index maps to a file entry through the header info, and an entry outside the
        // resource table yields null.
        int entryIndex = GetResourceInfo().GetIndexedFileEntry(index);

        if (!GetResourceTable().IsIndexValid(entryIndex))
            return null;

        return GetResourceTable().GetFileBytes(GetRecordReader(), entryIndex);
    }

    private static bool IsBase64Uri(string uri)
    {
        return NumberFormatter3.IsBase64Uri(uri);
    }

    private static int GetIndexFromBase64Uri(string uri)
    {
        int index = NumberFormatter3.GetIndexFromBase64Uri(uri);

        // Zero becomes -1, so the caller's index > 0 test treats it as invalid.
        if (index == 0)
            return -1;

        return index;
    }

    protected override HeaderInfo2 GetResourceInfo()
    {
        return mPackageProvider.GetHeaderInfo();
    }

    private RecordReader5 GetRecordReader()
    {
        return mPackageProvider.GetRecordReader();
    }

    private ResourceTable2 GetResourceTable()
    {
        return mPackageProvider.GetResourceTable();
    }
}
