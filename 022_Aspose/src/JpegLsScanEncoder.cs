/*
 * Writes one JPEG-LS scan. It gets a JpegLsCodecBase from the settings and wraps each component's
 * coded pixels and unit count. It then encodes them interleaved by line or by sample, as the
 * settings choose.
 */
using Aspose.PSD.FileFormats.Jpeg;

internal sealed class JpegLsScanEncoder : JpegLsScanEncoderBase
{
    private readonly System.Collections.Generic.IList<byte>[] _outCodedPixels;
    private readonly int[] _outUnitsCount;
    private readonly JpegLsEncoderOptions _settings;

    /// <summary>
    /// The arrays are kept by reference and indexed by component, so each needs at least afaq()
    /// entries.
    /// </summary>
    public JpegLsScanEncoder(System.Collections.Generic.IList<byte>[] outCodedPixels, int[] outUnitsCount, JpegLsEncoderOptions settings)
    {
        _outCodedPixels = outCodedPixels;
        _outUnitsCount = outUnitsCount;
        _settings = settings;
    }

    public override void WriteScan(BigEndianStreamContainer encoder)
    {
        // JpegLS component info
        JpegLsCodecBase jpegLsInfo = JpegLsScanEncoderBase.wtd(encoder, _settings, _settings.atui());

        // Component information
        IBlockTransform[] componentSamples = new IBlockTransform[_settings.afaq()];
        for (int componentNum = 0; componentNum < _settings.afaq(); componentNum++)
        {
            componentSamples[componentNum] = JpegLsScanEncoderBase.wtd(componentNum, _outCodedPixels[componentNum], _outUnitsCount[componentNum], _settings, _settings.atum()[componentNum]);
        }

        switch (_settings.atuh())
        {
            case JpegLsInterleaveMode.Line:
                jpegLsInfo.kcx(componentSamples);
                break;
            case JpegLsInterleaveMode.Sample:
                jpegLsInfo.kcy(componentSamples);
                break;
            // Any interleave mode other than Line or Sample is rejected here.
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
