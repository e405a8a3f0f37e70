/*
 * Loads FBX scenes as images, in the binary or ASCII form fixed at construction. CanLoad reads
 * only the version from the stream and passes it to IsSupportedVersion. Load first calls the
 * registry with the container, then reads all nodes and the version with the matching reader, and
 * hands the nodes to a scene builder chosen by version.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Fbx;

internal sealed partial class FbxImageLoader : IImageLoader2
{
    static FbxImageLoader()
    {
        HandlerRegistry2.RegisterEntry(17, 5771, 1828, 358071806);
    }
    private readonly FbxFormat format;
    public FbxImageLoader(FbxFormat srcType)
    {
        format = srcType;
    }
    /// <summary>
    /// Builds a new reader over the container's stream for each call. Any format value other than
    /// binary or ASCII throws NotSupportedException.
    /// </summary>
    private IFbxReader CreateReader(StreamContainer cont)
    {
        switch (format)
        {
            case FbxFormat.Binary:
                return new FbxBinaryReader(cont.Stream);
            case FbxFormat.Ascii:
                return new FbxTextReader(cont.Stream);
            default:
                throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Versions 6.0 and 6.1 go to SceneGraphBuilder2, and the listed 7.x versions go to
    /// SceneGraphBuilder. Any other version throws.
    /// </summary>
    private static DrawingGroup BuildDrawing(FbxVersion version, Dictionary<string, TreeNode7> nodes)
    {
        switch (version)
        {
            case FbxVersion.v6_0:
            case FbxVersion.v6_1:
                return new SceneGraphBuilder2(nodes).GetContext();

            case FbxVersion.v7_0:
            case FbxVersion.v7_1:
            case FbxVersion.v7_2:
            case FbxVersion.v7_3:
            case FbxVersion.v7_4:
            case FbxVersion.v7_5:
            case FbxVersion.v7_7:
                return new SceneGraphBuilder(nodes).GetContext();

            default:
                throw new NotSupportedException();
        }
    }
    public bool CanLoad(StreamContainer contPrm, LoadOptions optionsPrm)
    {
        FbxVersion version;
        if (!CreateReader(contPrm).TryReadVersion(out version))
        {
            return false;
        }
        return IsSupportedVersion(version);
    }
    public Image Load(StreamContainer contPrm, LoadOptions optionsPrm)
    {
        HandlerRegistry2.DisposeStream<FbxImage>(contPrm, 17);
        CreateReader(contPrm).ReadContents(out Dictionary<string, TreeNode7> nodes, out FbxVersion version);
        return new FbxImage(version, format, BuildDrawing(version, nodes));
    }
}
