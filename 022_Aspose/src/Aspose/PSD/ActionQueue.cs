/*
 * Collects JPEG-LS output pieces in order and writes them all to one big-endian stream when
 * ExecuteAll runs. Each channel or channel-set request enqueues up to three items: an optional
 * preset-parameters segment, then a scan header, then the scan encoder itself. Segments reach the
 * stream in exactly that enqueue order.
 */
using System.Collections.Generic;

namespace Aspose.PSD
{
    using Aspose.PSD.FileFormats.Jpeg;

    internal sealed class ActionQueue
    {
        private readonly BigEndianStreamContainer stream;
        private readonly List<JpegLsScanEncoderBase> items;

        /// <summary>
        /// Counts the scans enqueued so far. It is incremented before each header is built, so the
        /// first scan header carries 1.
        /// </summary>
        private int scanIndex;

        public ActionQueue(BigEndianStreamContainer a)
        {
            stream = a;
            items = new List<JpegLsScanEncoderBase>();
        }

        public void ExecuteAll()
        {
            for (var i = 0; i < items.Count; i++)
            {
                items[i].WriteTo(stream);
            }
        }

        public void Enqueue(JpegLsScanEncoderBase a)
        {
            items.Add(a);
        }

        public void EnqueueChannel(int a, IList<byte> b, int c, JpegLsEncoderOptions g)
        {
            if (g.GetPresetCodingParameters() != null)
            {
                Enqueue(JpegSegment.CreatePresetSegment(g.GetPresetCodingParameters()));
            }

            scanIndex++;

            // The header's component count is 1 for a non-interleaved scan; otherwise it is every
            // component from the options, for example 3 when the options report 3 components.
            var h = g.GetInterleaveMode() == JpegLsInterleaveMode.None ? 1 : g.GetComponentCount();
            Enqueue(JpegSegment.CreateScanHeader(scanIndex, h, g.GetNearLossless(), g.GetInterleaveMode()));

            Enqueue(new ImageTagWriter(a, b, c, g));
        }

        public void EnqueueChannels(IList<byte>[] a, int[] b, JpegLsEncoderOptions c)
        {
            if (c.GetPresetCodingParameters() != null)
            {
                Enqueue(JpegSegment.CreatePresetSegment(c.GetPresetCodingParameters()));
            }

            scanIndex++;

            var h = c.GetInterleaveMode() == JpegLsInterleaveMode.None ? 1 : c.GetComponentCount();
            Enqueue(JpegSegment.CreateScanHeader(scanIndex, h, c.GetNearLossless(), c.GetInterleaveMode()));

            Enqueue(new JpegLsScanEncoder(a, b, c));
        }
    }
}
