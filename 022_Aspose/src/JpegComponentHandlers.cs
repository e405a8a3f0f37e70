/*
 * Chooses a sample reader for each component of the frame's current scan. It compares the
 * component's packed high and low values with the frame's maximum horizontal and vertical
 * sampling. Each of four ratios gets its own handler: equal on both axes, half horizontally, half
 * vertically, or half on both. The three halving handlers keep a reference to the frame. Handlers
 * are stored by component kind, and GetHandler looks one up by that key.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed partial class JpegComponentHandlers
{
    readonly Dictionary<int, IShortSequenceReader> handlers;
    public JpegComponentHandlers(JpegFrame frame)
    {
        this.handlers = new Dictionary<int, IShortSequenceReader>();

        // Only the scan at currentScanIndex at construction time is used; a later change of that
        // index does not affect the handlers built here.
        ScanHeader scan = frame.GetScanHeaders()[frame.currentScanIndex];
        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            int componentId = scan.componentIds[i];
            // Each scan component id indexes the frame's component list directly, so it must be a
            // valid position in that list.
            LayerBlendHeader component = frame.GetFrameHeader().GetComponents()[componentId];

            // Example with a 2x2 maximum: values 2,2 read directly, 1,2 are halved horizontally,
            // 2,1 vertically, and 1,1 on both axes. With a 4x4 maximum, 1,1 matches no branch and
            // throws.
            if (component.GetPackedHigh() == frame.GetFrameHeader().GetMaxHorizontalSampling() && component.GetPackedLow() == frame.GetFrameHeader().GetMaxVerticalSampling())
            {
                // The key is the component kind, not the scan position, so a later component of
                // the same kind replaces an earlier handler.
                this.handlers[(int)component.GetKind()] = new JpegComponentHandlers.DirectHandler();
            }
            else if (component.GetPackedHigh() * 2 == frame.GetFrameHeader().GetMaxHorizontalSampling() && component.GetPackedLow() == frame.GetFrameHeader().GetMaxVerticalSampling())
            {
                this.handlers[(int)component.GetKind()] = new JpegComponentHandlers.HorizontalSubsampleHandler(frame);
            }
            else if (component.GetPackedHigh() == frame.GetFrameHeader().GetMaxHorizontalSampling() && component.GetPackedLow() * 2 == frame.GetFrameHeader().GetMaxVerticalSampling())
            {
                this.handlers[(int)component.GetKind()] = new JpegComponentHandlers.VerticalSubsampleHandler(frame);
            }
            else if (component.GetPackedHigh() * 2 == frame.GetFrameHeader().GetMaxHorizontalSampling() && component.GetPackedLow() * 2 == frame.GetFrameHeader().GetMaxVerticalSampling())
            {
                this.handlers[(int)component.GetKind()] = new JpegComponentHandlers.BothSubsampleHandler(frame);
            }
            else
            {
                // Any other ratio, such as a quarter on either axis, is rejected as unsupported
                // with a nested NotSupportedException.
                throw new JpegException(StringTable.DecodeString(2109612345), new NotSupportedException(StringTable.DecodeString(2109612379)));
            }
        }
    }

    public IShortSequenceReader GetHandler(int componentKind)
    {
        // Indexing the dictionary throws KeyNotFoundException for a kind that no component of the
        // scan registered.
        return this.handlers[componentKind];
    }

    internal sealed partial class DirectHandler : IShortSequenceReader
    {
        public DirectHandler()
        {
        }
    }

    internal sealed partial class HorizontalSubsampleHandler : IShortSequenceReader
    {
        private JpegFrame frame;
        public HorizontalSubsampleHandler(JpegFrame frame)
        {
            this.frame = frame;
        }
    }

    internal sealed partial class BothSubsampleHandler : IShortSequenceReader
    {
        private JpegFrame frame;
        public BothSubsampleHandler(JpegFrame frame)
        {
            this.frame = frame;
        }
    }

    internal sealed partial class VerticalSubsampleHandler : IShortSequenceReader
    {
        private JpegFrame frame;
        public VerticalSubsampleHandler(JpegFrame frame)
        {
            this.frame = frame;
        }
    }
}
