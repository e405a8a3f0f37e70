/*
 * Wraps a source stream in a decompressing CompressedStream. When load settings are given, limits
 * are set from the settings' cache at its start index, its total data size and its job priority.
 * Dispose disposes the source stream first and the decompressing stream after it.
 */
using System;
using System.IO;

namespace Aspose.PSD
{
    internal sealed partial class CompressedStreamReader : IDisposable
    {
        private PixelRowInfo rowInfo;

        private bool limitsApplied;

        private readonly Stream sourceStream;

        private readonly CompressedStream compressedStream;

        public CompressedStreamReader(Stream s, ImageLoadState settings)
        {
            sourceStream = s;
            compressedStream = new CompressedStream(s, IStreamSink.Decompress, true);
            if (settings != null)
            {
                SetLimitsFromSettings(settings.GetCache((int)settings.GetStartIndex()), (int)settings.GetTotalDataSizeInBytes(), settings.GetJobPriority());
            }
        }

        public void Dispose()
        {
            sourceStream.Dispose();
            compressedStream.Dispose();
        }
    }
}
