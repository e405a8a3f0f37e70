/*
 * Serves as the base for masking algorithms that may keep a per-pixel threshold list. It
 * serializes that list after the base type name and reads a stored threshold through the pixel
 * index. It also validates automatic-masking arguments and disposes the list on release.
 */
using SelneNo;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using System.Collections.Generic;
using System.IO;

internal abstract class MaskingAlgorithmBase : MaskingOperationBase
{
    private readonly bool whiteToTransparent;
    private IList<double> dynamicThreshold;

    protected MaskingAlgorithmBase(RasterImage imageToMask, MaskingOptions options, bool whiteToTransparent)
        : base(imageToMask, options)
    {
        this.whiteToTransparent = whiteToTransparent;
    }

    public override void WriteTypeName(BinaryWriter binaryWriter)
    {
        base.WriteTypeName(binaryWriter);
        // Writes a presence flag, then the count and each double. For {0.5, 0.7}, BinaryWriter
        // emits a one-byte true, the int 2 and two 8-byte doubles, and a reader must follow the
        // same order.
        binaryWriter.Write(this.dynamicThreshold != null);
        if (this.dynamicThreshold != null)
        {
            binaryWriter.Write(this.dynamicThreshold.Count);
            foreach (double threshold in this.dynamicThreshold)
            {
                binaryWriter.Write(threshold);
            }
        }
    }

    protected virtual double GetDefaultValue(int x, int y)
    {
        return 0;
    }

    protected AutoMaskingArgs GetAutoMaskingArgs()
    {
        // The cast throws InvalidCastException when the arguments are not AutoMaskingArgs. Fewer
        // than two objects (for example 1) or a non-positive iteration limit throws
        // ImageMaskingException.
        AutoMaskingArgs parameters = (AutoMaskingArgs)this.GetMaskingArgs();
        if (parameters.NumberOfObjects < 2)
        {
            throw new ImageMaskingException(StringTable.GetString(1522792434));
        }

        if (parameters.MaxIterationNumber <= 0)
        {
            throw new ImageMaskingException(StringTable.GetString(1522792396));
        }

        return parameters;
    }

    protected override void ReleaseManagedResources()
    {
        ArrayCopier.DisposeIfPossible(this.dynamicThreshold);
        base.ReleaseManagedResources();
    }

    protected double GetStoredValue(int x, int y)
    {
        // Requires the list to be set and GetPixelIndex(x, y) to fall inside it.
        return this.dynamicThreshold[this.GetPixelIndex(x, y)];
    }
}
