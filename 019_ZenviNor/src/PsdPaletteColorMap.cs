/*
 * Applies the transfer curves of a mixing record to ARGB pixels. The constructor rejects the
 * Bitmap, Indexed and Multichannel color modes, otherwise initializes the records and keeps the
 * last SerialContainer among them as m_image. If any of this fails it disposes the instance and
 * rethrows. ApplyColorMap splits each pixel into components, passes each through its own curve and
 * then through curve 0, and rebuilds the pixel with its original alpha. The enabled and disabled
 * accessors read and write one flag on m_image, so they need a constructor that has completed.
 */
using ZenviNor;
using ZenviNor.FileFormats.Psd;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Applies the transfer curves of a mixing record to image pixels.
/// </summary>
[StringValue]
internal sealed partial class PsdPaletteColorMap : PaletteImage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PsdPaletteColorMap"/> class.
    /// </summary>
    /// <param name="psdImage">PSD header.</param>
    /// <param name="mixingRecord">The records to search for the mixing color block.</param>
    internal PsdPaletteColorMap(PsdHeader psdImage, ChunkDescriptor[] mixingRecord)
        : base(psdImage, (IColorPalette)null, mixingRecord)
    {
        // Any failure disposes the partly built instance before the exception leaves the
        // constructor.
        try
        {

            switch (psdImage.GetColorMode())
            {
                case ColorModes.Bitmap:
                case ColorModes.Indexed:
                case ColorModes.Multichannel:
                    // These three modes cannot be mapped this way, so construction stops with a
                    // FormatException.
                    throw new FormatException(ResourceStrings2.GetString(-923675608));
                default:
                    this.InitializeRecords(mixingRecord);
                    // This runs after InitializeRecords, and m_image is set only here.
                    this.SetMixingRecord(mixingRecord);
                    break;
            }
        }
        catch
        {
            this.Dispose();
            throw;
        }
    }

    public bool IsEnabled()
    {
        return m_image.IsEnabled();
    }

    public void SetEnabled(bool value)
    {
        // Setting the current value again changes nothing.
        if (value == m_image.IsEnabled())
        {
            return;
        }
        this.m_image.SetEnabled(value);
    }

    public bool IsDisabled()
    {
        return !IsEnabled();
    }

    public void SetDisabled(bool value)
    {
        this.SetEnabled(!value);
    }
    public BitFieldCodec GetProfile()
    {
        return this.m_image.SelectPayloadForRead();
    }

    internal override Pair5<int[], Rectangle> ApplyColorMap(Rectangle rect, int[] src, Point loadInTopLeft, Point loadInBotLeft)
    {
        byte[][] curvesArray = this.GetCurvesArray();
        // The component count comes from the profile, and the color buffer is sized to match.
        int FirstDuoToneindex = this.GetProfile().GetCount();

        byte[] color = new byte[FirstDuoToneindex];
        
        // Validate had curve
        if (curvesArray.Length == 0)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923668775));
        }

        // Apply the transfer curves to each pixel
        for (int i = 0; i < src.Length; i++)
        {
            this.FillComponents(src[i], ref color);
            // The loop stops at count − 1, so the last component is never passed through a curve:
            // with 4 components, 0–2 are mapped and 3 is not.
            for (int j = 0; j < FirstDuoToneindex - 1; j++)
            {
                 // Component j goes first through its own curve j + 1 and then through the shared
                 // curve 0.
                 color[j] = curvesArray[j + 1][color[j]];
                
                color[j] = curvesArray[0][color[j]];
            }
              
           // The alpha is the top byte of the original pixel, and the unsigned shift keeps it in
           // 0..255.
           src[i] = this.ToArgbColor(color, (byte)((uint)src[i] >> 0x18));
        }

        // src is changed in place and returned together with the unchanged rect.
        return new Pair5<int[], Rectangle>(src, rect);
    }


    private byte[][] GetCurvesArray()
    {
       return this.m_image.SelectPayloadForRead().GetTableSet();
    }



    #region Private

    private void SetMixingRecord(ChunkDescriptor[] mixingRecord)
    {
        // If several records are SerialContainers, the last one wins.
        foreach (ChunkDescriptor mix in mixingRecord)
        {
            if (mix is SerialContainer)
            {
                this.m_image = (SerialContainer)mix;
            }
        }

        // A record list with no SerialContainer throws, so a finished instance always has m_image
        // set.
        if (m_image == null)
        {
            throw new FormatException(ResourceStrings2.GetString(-923668846));
        }
    }
    #endregion
}
