/*
 * Models a Photoshop layer group whose members are not stored in the object. Instead they are
 * found by position in the owning PsdImage's flat layer array, through ItemList2. Adding or
 * inserting layers rebuilds that array, and the group's size and pixel offset come from the union
 * of member rectangles. The group's blend mode lives in its BlendModeSection resource, found
 * lazily and cached, while the base layer record gets Normal in place of PassThrough.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Photoshop;
using SelneNo.FileFormats.Photoshop.Blocks;
using SelneNo.FileFormats.Photoshop.Blocks.Resource;
using Newtonsoft.Json;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class PsdLayerGroup : PsdLayer
{
    /// <summary>
    /// Cached section resource; cleared and looked up again whenever resources change.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private BlendModeSection sectionResource;

    internal PsdLayerGroup(PsdLayer layer)
        : this(layer.GetHeader(), layer.GetPalette())
    {
        SetTop(layer.GetTop());
        SetBottom(layer.GetBottom());
        SetLeft(layer.GetLeft());
        SetRight(layer.GetRight());
        SetChannels(layer.GetChannels());
        SetOpacity(layer.GetOpacity());
        SetClipping(layer.GetClipping());
        SetFlags(layer.GetFlags());
        SetFiller(layer.GetFiller());
        SetLayerMaskData(layer.GetLayerMaskData());
        SetLayerBlendingRanges(layer.GetLayerBlendingRanges());
        SetRawName(layer.GetName());
        SetResources(layer.GetResources());
        // Channels are reset after copying, and the base blend mode is set directly because the
        // override would write through the section resource.
        ResetChannels();
        base.SetBlendModeKey(layer.GetBlendModeKey());
    }

    internal PsdLayerGroup(PsdHeader header, SelneNo.IColorPalette palette)
    {
        SetHeader(header);
        Palette = palette;
        DataLoader = new PsdLayerPixelLoader(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlendModeKind GetBlendModeKey()
    {
        return GetSectionResource().GetBlendModeKey();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBlendModeKey(BlendModeKind value)
    {
        GetSectionResource().SetBlendModeKey(value);
        // The section keeps the exact value; the base record gets Normal in place of PassThrough.
        base.SetBlendModeKey(value == BlendModeKind.PassThrough ? BlendModeKind.Normal : value);
    }

    public PsdLayer[] GetChildLayers2()
    {
        return CollectChildLayers();
    }

    public override int Width
    {
        get { return GetUnionBounds().Width; }
    }

    public override int Height
    {
        get { return GetUnionBounds().Height; }
    }

    public void AddChild(PsdLayer layer)
    {
        AddChild(layer, -1);
    }

    internal void AddChild(PsdLayer layer, int index)
    {
        // The layer is first moved to this group's container so it belongs to the same image whose
        // array it joins.
        if (layer.Container != Container)
        {
            layer.cwev(Container);
        }
        PsdLayer[] array;
        int num, num2;
        PsdImage image = GetContainerImage();
        PsdLayer[] array2;
        int[] range = new ItemList2(image).GetGroupRange(this);
        // Index is absolute in the image's layer array; a negative index, or one at or past
        // range[1], becomes range[1], the group's end, and any smaller index is used as given.
        index = ((index < 0 || index >= range[1]) ? range[1] : index);
        array2 = image.GetLayers();
        array = new PsdLayer[array2.Length + 1];
        for (num = 0; num < index; num++)
        {
            array[num] = array2[num];
        }
        array[index] = layer;
        for (num2 = index + 1; num2 < array.Length; num2++)
        {
            array[num2] = array2[num2 - 1];
        }
        image.SetLayers(array);
    }

    internal override void OnResourcesChanged()
    {
        base.OnResourcesChanged();
        sectionResource = null;
        GetSectionResource();
    }

    public PsdLayerGroup InsertPair(string name, int index)
    {
        PsdLayer[] array, array2;
        int i;
        int[] range;
        PsdLayer[] layers;
        PsdImage image = GetContainerImage();
        range = new ItemList2(image).GetGroupRange(this);
        // Member count between the group's range bounds; for example, range {2, 6} gives 3,
        // allowing indices 0 to 3, and a relative index 1 becomes absolute 4 below.
        int num = range[1] - (range[0] + 1);
        if (index < 0 || index > num)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312977429));
        }
        array = CreatePair(name, false, GetHeader(), Palette);
        layers = image.GetLayers();
        if (range[0] >= 0)
        {
            index += range[0] + 1;
        }
        array2 = new PsdLayer[layers.Length + 2];
        for (i = 0; i < index; i++)
        {
            array2[i] = layers[i];
        }
        // The first layer of the pair goes first and the group after it; both are attached to the
        // container once the array is set, and the group is returned.
        array2[index] = array[0];
        array2[index + 1] = array[1];
        for (int j = index; j < layers.Length; j++)
        {
            array2[j + 2] = layers[j];
        }
        image.SetLayers(array2);
        array[0].cwev(Container);
        array[1].cwev(Container);
        return (PsdLayerGroup)array[1];
    }

    internal static PsdLayer[] CreatePair(string name, bool isOpen, PsdHeader header, SelneNo.IColorPalette palette)
    {
        ColorPaletteObject marker = ColorPaletteObject.CreateDefault(header, palette);
        PsdLayerGroup item = CreateGroupLayer(name, isOpen, header, palette);
        return new PsdLayer[] { marker, item };
    }

    internal SelneNo.Rectangle GetUnionBounds()
    {
        if (Container == null)
        {
            return SelneNo.Rectangle.Empty;
        }
        PsdLayer[] array = CollectChildLayers();
        SelneNo.Rectangle result;
        result = default(SelneNo.Rectangle);
        // With no members the result is the zero rectangle; the first member seeds the union
        // whatever its type, and later nested groups are skipped.
        if (array != null && array.Length != 0)
        {
            result = array[0].GetRectangle();
            for (int i = 1; i < array.Length; i++)
            {
                if (!(array[i] is PsdLayerGroup))
                {
                    result = SelneNo.Rectangle.Union(result, array[i].GetRectangle());
                }
            }
        }
        return result;
    }

    internal override ArgbPixelLoader GetTransform(SelneNo.Rectangle bounds)
    {
        SelneNo.Rectangle rectangle = GetUnionBounds();
        // Passes the negated union origin as the offset; a union at (10, 20) gives (-10, -20).
        return new ArgbPixelLoader(bounds, new SelneNo.Point(-rectangle.X, -rectangle.Y));
    }

    internal BlendModeSection GetSectionResource()
    {
        BlendModeSection result = default;
        if (sectionResource == null)
        {
            // Scans only while nothing is cached and keeps the first BlendModeSection; if none
            // exists, null is returned and the scan repeats on the next call.
            for (int i = 0; i < GetResources().Length; i++)
            {
                result = GetResources()[i] as BlendModeSection;
                if (result == null)
                {
                    continue;
                }
                sectionResource = result;
                break;
            }
        }
        return sectionResource;
    }

    private static PsdLayerGroup CreateGroupLayer(string name, bool isOpen, PsdHeader header, SelneNo.IColorPalette palette)
    {
        ResourceBase[] array = new ResourceBase[2]
        {
            default,
            default
        };
        PsdLayerGroup layerGroup = new PsdLayerGroup(header, palette);
        array[0] = new DataBlock(name);
        // Resources are set before SetBlendModeKey because the override writes through the
        // BlendModeSection created here.
        array[1] = new BlendModeSection(isOpen ? SectionType.OpenFolder : SectionType.ClosedFolder, BlockFlag.None);
        layerGroup.SetResources(array);
        layerGroup.SetName(name);
        layerGroup.SetFlags(ColorMode.HasUsefulInformation | ColorMode.PixelDataIrrelevant);
        layerGroup.SetOpacity(255);
        layerGroup.SetBlendModeKey(BlendModeKind.PassThrough);
        return layerGroup;
    }

    private PsdLayer[] CollectChildLayers()
    {
        PsdLayerGroup layerGroup = this;
        PsdLayer[] result = ItemList2.GetGroupMembers(layerGroup, false);
        return result;
    }

    private PsdImage GetContainerImage()
    {
        PsdImage result;
        result = ((Container as PsdImage));
        if (result == null)
        {
            // Group operations need the container to be a PsdImage; anything else, including null,
            // raises PsdImageException.
            throw new PsdImageException(StringDecoder.DecodeString(312978375));
        }
        return result;
    }
}
