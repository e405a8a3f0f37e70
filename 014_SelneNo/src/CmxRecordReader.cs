/*
 * Base for record readers, with helpers that read through the state's reader and stream. The Clamp
 * methods cap a count by the remaining length over a per-item size picked by color model.
 * ReadObject encodes once for Bits16, walks size-prefixed sections for Bits32, then applies the
 * tag step; other models return the object untouched. ReadPathPoints reads all coordinates, then
 * one flag byte per point.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal abstract class CmxRecordReader
{
    protected CmxRecordReader()
    {
    }

    #region Protected Methods and Operators

    /// <summary>
    /// ReadUInt32 consumes four bytes whether or not they match.
    /// </summary>
    protected bool ExpectUInt32(StreamFilterState state, uint value)
    {
        return state.GetReader().ReadUInt32() == value;
    }

    protected bool SkipZeroBytes(StreamFilterState state)
    {
        do
        {
            if (StreamExtensions.IsAtEnd(state.GetStream()))
            {
                break;
            }
        }
        while (state.GetReader().ReadByte() == 0);

        // Returns true, with the stream moved back one byte onto the non-zero byte, only when the
        // stream has not ended after that read.
        if (!StreamExtensions.IsAtEnd(state.GetStream()))
        {
            state.GetReader().BaseStream.Seek(-1, System.IO.SeekOrigin.Current);
            return true;
        }

        return false;
    }

    protected void ClampCount(StreamFilterState state, ref ushort max, int sizeInBits)
    {
        // Integer division: 100 remaining with size 8 caps the count at 12.
        long maxSize = StreamExtensions.GetRemainingLength(state.GetStream()) / sizeInBits;
        if (max > maxSize)
        {
            max = (ushort)maxSize;
        }
    }

    protected void ClampCountByMode(StreamFilterState state, ref ushort max, int sizeInBits, int sizeInBits2)
    {
        // Models other than Bits16 and Bits32 use size 1, so the count is capped by the remaining
        // length itself.
        int bitsSize = 1;
        if (state.GetReader().GetColorModel() == ColorModelType.Bits16)
        {
            bitsSize = sizeInBits;
        }
        else if (state.GetReader().GetColorModel() == ColorModelType.Bits32)
        {
            bitsSize = sizeInBits2;
        }

        this.ClampCount(state, ref max, bitsSize);
    }

    protected void ClampCountByModeAndSize(StreamFilterState state, ref ushort max, int sizeInBits0, int sizeInBits1, int sizeInBits2)
    {
        // For Bits32 the size is sizeInBits1 + 3 * sizeInBits2 + 1; sizes 4 and 2 give 11.
        this.ClampCountByMode(state, ref max, sizeInBits0, sizeInBits1 + 3 * sizeInBits2 + 1);
    }

    protected ushort ReadPointCount(StreamFilterState state)
    {
        ushort value = state.GetReader().ReadUInt16();
        // Values below 3 become 3, so a section size always covers its own id byte and size field
        // and dataSize - 3 never goes negative.
        return (ushort)Math.Max(value, (ushort)3);
    }

    protected TCmxObject ReadObject<TCmxObject>(
       StreamFilterState state,
       TCmxObject cmxObject,
       IEncoder<TCmxObject> encoder,
       ushort tag) where TCmxObject : class, new()
    {
        var colorModel = state.GetReader().GetColorModel();

        switch (colorModel)
        {
            case ColorModelType.Bits16:
                encoder.Encode(state, cmxObject);
                break;
            case ColorModelType.Bits32:
                while (true)
                {
                    long startSize = state.GetStream().Position;

                    var position = state.GetReader().ReadByte();
                    if (position == 0xFF)
                    {
                        break;
                    }

                    var dataSize = this.ReadPointCount(state);

                    // A section reaching the stream end stops the walk.
                    if (!(startSize + dataSize < state.GetStream().Length))
                    {
                        break;
                    }

                    encoder.EncodeWithQuality(state, cmxObject, position, dataSize - 3);

                    // Seeking to startSize + dataSize keeps the next section aligned however much
                    // the encoder read.
                    state.GetStream().Seek(startSize + dataSize, System.IO.SeekOrigin.Begin);

                    if (position == 0xFF)
                    {
                        break;
                    }
                }

                break;
            default:
                return cmxObject;
        }
        encoder.EncodeWithTag(state, cmxObject, tag);

        return cmxObject;
    }

    protected CmxPathPointSpec[] ReadPathPoints(StreamFilterState state, int bicubicInterpolationType)
    {
        ushort pointsCount = state.GetReader().ReadUInt16();
        this.ClampCount(state, ref pointsCount, bicubicInterpolationType);

        CmxPathPointSpec[] result = new CmxPathPointSpec[pointsCount];
        for (ushort pointIndex = 0; pointIndex < pointsCount; pointIndex++)
        {
            result[pointIndex] = new CmxPathPointSpec
            {
                X = state.GetReader().ReadCoordinate(),
                Y = state.GetReader().ReadCoordinate()
            };
        }

        for (ushort j = 0; j < pointsCount; j++)
        {
            var value = state.GetReader().ReadByte();
            var pathPoint = result[j];

            // Flag bits: 0x08 closed path, bits 6-7 jump type, bits 4-5 Bezier order; 0x58 gives
            // closed, jump type 1, order 1.
            pathPoint.IsClosedPath = (value & 8) > 0;
            pathPoint.JumpType = (PathJumpTypes)((value & 0xC0) >> 6);
            pathPoint.BezierOrder = (value & 0x30) >> 4;
        }

        return result;
    }
    #endregion
}
