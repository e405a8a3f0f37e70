/*
 * Gives each image and font collected by GlyphShaper a resource name and later writes their bytes
 * out. Both BuildKey overrides pass through RegisterResource, which offers a new DocumentVisitor3
 * to the acceptor taken from the options, caches the resulting uri per file name and stores the
 * resource under that uri. Reset then walks the cached images and fonts, finds each resource by
 * its key and writes the data either to a stream the resource supplies or to a new file in the
 * folder given by options.cqtc(). Reset looks up resources by the same keys that RegisterResource
 * returned.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Saves the images and fonts collected during export as separate resources.
/// </summary>
internal sealed class ResourceFolderSaver : GlyphShaper
{
    internal ResourceFolderSaver(SaveOptions2 options) : base(options.cqtd(), options.cqtg(), options.ecbp(), false)
    {
        saveOptions = options;
        resourceAcceptor = options.cqth();
    }

    #region resource helpers

    internal override void Reset()
    {
        if ((GetGlyphInfoCache().Count > 0) || (GetShapeResults().alqx() > 0))
        {
            // Save all images.
            foreach (KeyValuePair<string, GlyphMapperBase> entry in GetGlyphInfoCache())
            {
                GlyphMapperBase streamSource = entry.Value;
                DocumentVisitor3 resource = resources[entry.Key];

                Stream outStream = OpenResourceStream(resource);
                // When ayai() is true the stream is written but left open; otherwise the using
                // block closes it, which for the FileStream path also closes the file.
                if (resource.ayai())
                    streamSource.WriteTo(outStream);
                else
                    using (outStream)
                        streamSource.WriteTo(outStream);
            }

            // Save all font files.
            for (int i = 0; i < GetShapeResults().alqx(); i++)
            {
                dsd fontSource = GetShapeResults().alqq(i);
                DocumentVisitor3 resource = resources[fontSource.awqa()];

                Stream outStream = OpenResourceStream(resource);
                // Font bytes are written whole, from offset 0 to the array's full length.
                if (resource.ayai())
                    outStream.Write(fontSource.awqc(), 0, fontSource.awqc().Length);
                else
                    using (outStream)
                        outStream.Write(fontSource.awqc(), 0, fontSource.awqc().Length);
            }
        }
    }

    private Stream OpenResourceStream(DocumentVisitor3 resource)
    {
        Stream result;
        // A resource that supplies its own stream (ayah()) never touches the folder; only the file
        // path needs a valid folder, creates it when missing, and uses FileMode.Create, so an
        // existing file with the same name is overwritten.
        if (resource.ayah())
        {
            result = resource.ayag();
        }
        else
        {
            EnsureFolderSet();

            if (!System.IO.Directory.Exists(saveOptions.cqtc()))
                System.IO.Directory.CreateDirectory(saveOptions.cqtc());

            result = new FileStream(Path.Combine(saveOptions.cqtc(), resource.ayad()), FileMode.Create);
        }

        return result;
    }

    private void EnsureFolderSet()
    {
        // Throws InvalidOperationException when no valid folder is set, which only happens once a
        // resource without its own stream reaches the file path.
        if (StringHelper.IsValid(saveOptions.cqtc()))
            return;

        throw new System.InvalidOperationException(StringTable2.Lookup(-2076720947));
    }

    protected override System.String BuildKey(FontMatch image)
    {
        string fileName = base.BuildKey(image);
        return RegisterResource(fileName);
    }

    protected override System.String BuildKey(byte[] fontData)
    {
        string fileName = base.BuildKey(fontData);
        return RegisterResource(fileName);
    }

    private string RegisterResource(string fileName)
    {
        // A file name seen before returns its cached uri, so the acceptor is called only once per
        // file name and repeated data maps to one resource.
        string uri = resourceUris[fileName];
        if (uri != null)
            return uri;

        DocumentVisitor3 svgResource = new DocumentVisitor3(Path.GetFileName(fileName), fileName);
        resourceAcceptor.Accept(svgResource);

        // The acceptor may change the resource: when ayaf() is true its ayae() value becomes the
        // uri, otherwise the uri is ayad() qualified by QualifyName.
        uri = svgResource.ayaf() ? svgResource.ayae() : QualifyName(svgResource.ayad());
        resources[uri] = svgResource;

        resourceUris[fileName] = uri;

        return uri;
    }

    #endregion
    #region other

    internal override bool SupportsShaping()
    {
        return false;
    }

    internal SaveOptions2 GetOptions()
    {
        return saveOptions;
    }

    #endregion
    #region fields

    /// <summary>
    /// Holds information about all saved resources.
    /// </summary>
    private readonly LookupTable2<DocumentVisitor3> resources = new LookupTable2<DocumentVisitor3>();
    /// <summary>
    /// Holds information about data-to-resource mapping.
    /// </summary>
    private readonly LookupTable2<string> resourceUris = new LookupTable2<string>();
    private readonly SaveOptions2 saveOptions;
    private readonly IAcceptor resourceAcceptor;

    #endregion
}
