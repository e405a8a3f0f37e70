/*
 * Base class for writing one image frame as TIFF. It holds the source raster image, the TIFF
 * options, the area to write and a list of TiffDataType values. Its protected constructor rejects
 * a null image or null options and widens an empty area to the whole image. The numbered OnStage00
 * to OnStage90 hooks are empty virtual methods, so a derived writer picks which stages do work by
 * overriding them. This class fixes no calling order for them.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff.Enums;
using  Aspose.PSD;
using  Aspose.PSD.ImageOptions;
using Aspose.PSD.FileFormats.Tiff;

internal class TiffFrameWriter2
{
    private Aspose.PSD.RasterImage source;
    private TiffOptions options;
    private Aspose.PSD.Rectangle bounds;
    /// <summary>
    /// Starts as an empty list. SetDataTypes replaces the reference, and DataTypes returns the live
    /// list, so a caller's changes to it show up here.
    /// </summary>
    private List<TiffDataType> dataTypes;

    /// <summary>
    /// Protected, so only derived writers can be created.
    /// </summary>
    protected TiffFrameWriter2(RasterImage image, TiffOptions tiffOptions, Aspose.PSD.Rectangle area)
    {
        // The image is checked first, so when both arguments are null it is the image's
        // ArgumentNullException that is thrown.
        if (image == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109697817));
        }
        if (tiffOptions == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109697796));
        }
        source = image;
        options = tiffOptions;
        bounds = area;
        dataTypes = new List<TiffDataType>();
        // An empty area means the whole image: bounds becomes image.Bounds, so callers can pass an
        // empty rectangle to write everything.
        if (bounds.IsEmpty) {
            bounds = image.Bounds;
        }
    }

    /// <summary>
    /// Source, options and bounds are fixed at construction; this class has no setters for them.
    /// </summary>
    public RasterImage Source()
    {
        return source;
    }

    public TiffOptions Options()
    {
        return options;
    }

    public Aspose.PSD.Rectangle Bounds()
    {
        return bounds;
    }

    /// <summary>
    /// Virtual so a derived writer can supply its own list instead of the stored one.
    /// </summary>
    public virtual List<TiffDataType> DataTypes()
    {
        return dataTypes;
    }

    public virtual void SetDataTypes(List<TiffDataType> value)
    {
        // A null list is refused with ArgumentNullException, so the base DataTypes never returns
        // null.
        if (value == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109697843));
        }
        dataTypes = value;
    }

    /// <summary>
    /// Each stage hook does nothing in the base class, so an override needs no call to base.
    /// </summary>
    public virtual void OnStage00()
    {
    }

    public virtual void OnStage01()
    {
    }

    public virtual void OnStage02()
    {
    }

    public virtual void OnStage03()
    {
    }

    public virtual void OnStage04()
    {
    }

    public virtual void OnStage05()
    {
    }

    public virtual void OnStage06()
    {
    }

    public virtual void OnStage07()
    {
    }

    public virtual void OnStage08()
    {
    }

    public virtual void OnStage09()
    {
    }

    public virtual void OnStage10()
    {
    }

    public virtual void OnStage11()
    {
    }

    public virtual void OnStage12()
    {
    }

    public virtual void OnStage13()
    {
    }

    public virtual void OnStage14()
    {
    }

    public virtual void OnStage15()
    {
    }

    public virtual void OnStage16()
    {
    }

    public virtual void OnStage17()
    {
    }

    public virtual void OnStage18()
    {
    }

    public virtual void OnStage19()
    {
    }

    public virtual void OnStage20()
    {
    }

    public virtual void OnStage21()
    {
    }

    public virtual void OnStage22()
    {
    }

    public virtual void OnStage23()
    {
    }

    public virtual void OnStage24()
    {
    }

    public virtual void OnStage25()
    {
    }

    public virtual void OnStage26()
    {
    }

    public virtual void OnStage27()
    {
    }

    public virtual void OnStage28()
    {
    }

    public virtual void OnStage29()
    {
    }

    public virtual void OnStage30()
    {
    }

    public virtual void OnStage31()
    {
    }

    public virtual void OnStage32()
    {
    }

    public virtual void OnStage33()
    {
    }

    public virtual void OnStage34()
    {
    }

    public virtual void OnStage35()
    {
    }

    public virtual void OnStage36()
    {
    }

    public virtual void OnStage37()
    {
    }

    public virtual void OnStage38()
    {
    }

    public virtual void OnStage39()
    {
    }

    public virtual void OnStage40()
    {
    }

    public virtual void OnStage41()
    {
    }

    public virtual void OnStage42()
    {
    }

    public virtual void OnStage43()
    {
    }

    public virtual void OnStage44()
    {
    }

    public virtual void OnStage45()
    {
    }

    public virtual void OnStage46()
    {
    }

    public virtual void OnStage47()
    {
    }

    public virtual void OnStage48()
    {
    }

    public virtual void OnStage49()
    {
    }

    public virtual void OnStage50()
    {
    }

    public virtual void OnStage51()
    {
    }

    public virtual void OnStage52()
    {
    }

    public virtual void OnStage53()
    {
    }

    public virtual void OnStage54()
    {
    }

    public virtual void OnStage55()
    {
    }

    public virtual void OnStage56()
    {
    }

    public virtual void OnStage57()
    {
    }

    public virtual void OnStage58()
    {
    }

    public virtual void OnStage59()
    {
    }

    public virtual void OnStage60()
    {
    }

    public virtual void OnStage61()
    {
    }

    public virtual void OnStage62()
    {
    }

    public virtual void OnStage63()
    {
    }

    public virtual void OnStage64()
    {
    }

    public virtual void OnStage65()
    {
    }

    public virtual void OnStage66()
    {
    }

    public virtual void OnStage67()
    {
    }

    public virtual void OnStage68()
    {
    }

    public virtual void OnStage69()
    {
    }

    public virtual void OnStage70()
    {
    }

    public virtual void OnStage71()
    {
    }

    public virtual void OnStage72()
    {
    }

    public virtual void OnStage73()
    {
    }

    public virtual void OnStage74()
    {
    }

    public virtual void OnStage75()
    {
    }

    public virtual void OnStage76()
    {
    }

    public virtual void OnStage77()
    {
    }

    public virtual void OnStage78()
    {
    }

    public virtual void OnStage79()
    {
    }

    public virtual void OnStage80()
    {
    }

    public virtual void OnStage81()
    {
    }

    public virtual void OnStage82()
    {
    }

    public virtual void OnStage83()
    {
    }

    public virtual void OnStage84()
    {
    }

    public virtual void OnStage85()
    {
    }

    public virtual void OnStage86()
    {
    }

    public virtual void OnStage87()
    {
    }

    public virtual void OnStage88()
    {
    }

    public virtual void OnStage89()
    {
    }

    /// <summary>
    /// Last hook in the numbered series; like the others it is empty.
    /// </summary>
    public virtual void OnStage90()
    {
    }

    /// <summary>
    /// Nested holder for one TiffTags value in a public, mutable field.
    /// </summary>
    private sealed class TagHolder
    {
        public TiffTags tag;

        public TagHolder()
        {
        }
    }
}
