/*
 * Static helpers that build PSD layer resources, most by passing their arguments straight to a
 * resource constructor. CreateDefaultResources assembles eight resources for a new layer: the id,
 * Clbl set true, Infx and Knko set false, an Lspf with all three protections off, no sheet color,
 * an Shmd resource and an Fxrp at 0,0. ComputeStringKey turns the first four encoded bytes of a
 * string into a big-endian integer, and CreateUnknownResource uses it for its key.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LayerResourceFactory
{
    public LayerResourceFactory()
    {
    }

    public static int ComputeStringKey(string text)
    {
        // Only the first four encoded bytes count; bytes 0x01 0x02 0x03 0x04 give 0x01020304, and
        // any later bytes are ignored. Text encoding to fewer than four bytes cannot supply a full
        // integer.
        return BigEndianConverter.ReadInt32((IList<byte>)EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109616352)).GetBytes(text), 0);
    }

    public static LuniResource CreateLuniResource(string name)
    {
        LuniResource resource = new LuniResource();
        resource.Name = name;
        return resource;
    }

    public static LnsrResource CreateLnsrResource(LnsrResourceType type)
    {
        return new LnsrResource(type);
    }

    public static LyidResource CreateLyidResource(int layerId)
    {
        return new LyidResource(layerId);
    }

    public static ClblResource CreateClblResource(bool value)
    {
        ClblResource resource = new ClblResource(value);

        return resource;
    }

    public static InfxResource CreateInfxResource(bool value)
    {
        InfxResource resource = new InfxResource(value);
        return resource;
    }

    public static KnkoResource CreateKnkoResource(bool value)
    {
        KnkoResource resource = new KnkoResource(value);
        return resource;
    }

    public static LspfResource CreateLspfResource(bool isCompositeProtected, bool isPositionProtected, bool isTransparencyProtected)
    {
        LspfResource resource = new LspfResource(isCompositeProtected, isPositionProtected, isTransparencyProtected);
        return resource;
    }

    public static LclrResource CreateLclrResource(SheetColorHighlightEnum color)
    {
        LclrResource resource = new LclrResource(color);

        return resource;
    }

    public static ShmdResource CreateShmdResource()
    {
        ShmdResource resource = new ShmdResource();
        return resource;
    }

    /// <summary>
    /// A new list is built on each call, so callers may add or remove entries without affecting
    /// other layers; the order of the entries is fixed as below.
    /// </summary>
    public static List<LayerResource> CreateDefaultResources(int layerId)
    {
        List<LayerResource> resources = new List<LayerResource>();
        resources.Add(CreateLyidResource(layerId));
        resources.Add(CreateClblResource(true));
        resources.Add(CreateInfxResource(false));
        resources.Add(CreateKnkoResource(false));
        resources.Add(CreateLspfResource(false, false, false));
        resources.Add(CreateLclrResource(SheetColorHighlightEnum.NoColor));
        resources.Add(CreateShmdResource());
        resources.Add(CreateFxrpResource(0.0, 0.0));

        return resources;
    }

    public static FxrpResource CreateFxrpResource(double x, double y)
    {
        FxrpResource resource = new FxrpResource(x, y);
        return resource;
    }

    public static LayerResource CreateUnknownResource()
    {
        // The key and the type constant never change, so every call yields an equal resource.
        int key = ComputeStringKey(StringTable.DecodeString(2109616365));
        UnknownResource resource = new UnknownResource(943868237, key);

        // Twelve fixed data bytes in a new array per call, so changing one resource's Data leaves
        // the others unchanged.
        resource.Data = new byte[] { 0x00, 0x00, 0xff, 0xff, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x32 };

        return resource;
    }
}
