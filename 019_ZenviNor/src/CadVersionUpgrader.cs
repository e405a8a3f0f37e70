/*
 * Decides whether a CAD image must be rebuilt and, if so, builds a new image at version AC1032.
 * The rebuild runs three steps in a fixed order: copy the content, look up classes, then find
 * tables. The first and third steps share one handle map, which is seeded with a single entry that
 * maps a key to itself. If no rebuild is needed, the source image is returned unchanged.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using System.Collections.Generic;

internal sealed class CadVersionUpgrader
{
    private readonly ZenviNor.FileFormats.Cad.EldeTix image;
    
    private CadVersionUpgrader(ZenviNor.FileFormats.Cad.EldeTix sourceImage)
    {
        image = sourceImage;
    }
    
    /// <summary>
    /// Creating an upgrader does no work; nothing is read or built until Upgrade is called.
    /// </summary>
    internal static CadVersionUpgrader Create(ZenviNor.FileFormats.Cad.EldeTix sourceImage)
    {
        return new CadVersionUpgrader(sourceImage);
    }
    
    public ZenviNor.FileFormats.Cad.EldeTix Upgrade()
    {
        if (!NeedsUpgrade())
        {
            return image;
        }

        var result =
            new ZenviNor.FileFormats.Cad.DwgImage(
                ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1032);

        System.Collections.Generic.Dictionary<string, string> handleMap;

        handleMap = new System.Collections.Generic.Dictionary<string, string>();
        // The handle map starts with one identity mapping before any step runs, and DwgCopier and
        // CadTableFinder both read and extend this same instance.
        handleMap[ResourceStrings2.GetString(-923332216)] = ResourceStrings2.GetString(-923332216);

        // The steps run in list order, so later steps see whatever the copier has already written
        // into the result and the handle map.
        System.Collections.Generic.List<IRefreshable2>.Enumerator steps =
            new System.Collections.Generic.List<IRefreshable2>() {
                new DwgCopier(image, result, handleMap),
                new CadClassLookup(image, result),
                new CadTableFinder(image, result, handleMap)
            }.GetEnumerator();

        using (System.Collections.Generic.List<IRefreshable2>.Enumerator enumerator = steps)
        {
            while (enumerator.MoveNext())
            {
                enumerator.Current.Refresh();
            }
        }

        return result;
    }

    private bool NeedsUpgrade()
    {
        ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion version = image.Header.AcadVersion;

        // A rebuild happens only when the file format value is 0 and the version is AC1024, AC1027
        // or AC1032, so an AC1032 source is also rebuilt under these conditions.
        return (int)image.GetFileFormat()
                   == 0
               && (version == ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1024
                   || version == ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1027
                   || version == ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1032);
    }
}
