internal sealed partial class ColorIndexHandler : Jpeg2000TileDecoder2
{
    public ColorIndexHandler(int width) : base(width)
    {
    }

    /// <summary>
    /// Each decode gets a fresh ImageMetadata2, and TryDecodeTile casts the state back to that
    /// type, so a state of any other type fails the cast.
    /// </summary>
    public override ImageState CreateDecodeContext()
    {
        ImageMetadata2 context = new ImageMetadata2();
        PrepareContext(context);
        return context;
    }

    /// <summary>
    /// Runs the base tile decode first. Then, only for images without a palette, it validates the
    /// profile, picks the tile's color state, and applies and consumes the profile's channel
    /// definitions, segments and raw bytes, in that order.
    /// </summary>
    public override bool TryDecodeTile(ImageState state, BufferedStreamState stream, ref Jpeg2000Tile tile, MemoryTracker tracker)
    {
        if (tile == null)
        {
            return false;
        }

        ImageMetadata2 metadata = (ImageMetadata2)state;
        if (!base.TryDecodeTile(metadata, stream, ref tile, tracker))
        {
            return false;
        }

        // Images with a palette skip all of the color handling below and succeed as soon as the
        // base decode does.
        if (!metadata.HasPalette())
        {
            // Validation runs before the tile state or components are touched, so a profile that
            // fails the check leaves the tile as the base decode produced it.
            if (!CheckColor(tile, metadata.GetColorProfile()))
            {
                return false;
            }

            // The value read through GetXPixelsPerMeter selects the color state from four fixed
            // codes. For example, 18 gives Sycc, while any value outside 16, 17, 18 and 24, such
            // as 20, falls through to Unknown.
            if (metadata.GetXPixelsPerMeter() == 16u)
            {
                tile.SetState(DecodeState2.Srgb);
            }
            else if (metadata.GetXPixelsPerMeter() == 17u)
            {
                tile.SetState(DecodeState2.Grayscale);
            }
            else if (metadata.GetXPixelsPerMeter() == 18u)
            {
                tile.SetState(DecodeState2.Sycc);
            }
            else if (metadata.GetXPixelsPerMeter() == 24u)
            {
                tile.SetState(DecodeState2.ExtendedSycc);
            }
            else
            {
                tile.SetState(DecodeState2.Unknown);
            }

            // Channel definitions are applied only when the profile has a source, and
            // ApplyChannelDefinitions clears that source afterwards so it is not applied again.
            if (metadata.GetColorProfile() != null && metadata.GetColorProfile().GetSource() != null)
            {
                ApplyChannelDefinitions(tile, metadata.GetColorProfile());
            }

            if (metadata.GetColorProfile() != null && metadata.GetColorProfile().GetSegments() != null && metadata.GetColorProfile().GetSegments().Length != 0)
            {
                // Only the first segment's mapping decides the outcome. With a mapping, the
                // segments are passed to ApplySegments; without one, the whole segment array is
                // dropped from the profile.
                if (metadata.GetColorProfile().GetSegments()[0].GetMapping() != null)
                {
                    ApplySegments(tile, metadata.GetColorProfile());
                }
                else
                {
                    metadata.GetColorProfile().SetSegments(null);
                }
            }

            // The profile's byte buffer and its count are handed to the tile, then cleared from
            // the profile so a later decode does not pass the same buffer on again.
            if (metadata.GetColorProfile().GetBytes() != null)
            {
                tile.SetRawData(metadata.GetColorProfile().GetBytes());
                tile.SetDataLength((uint)metadata.GetColorProfile().GetCount());
                metadata.GetColorProfile().SetBytes(null);
            }
        }

        return true;
    }

    /// <summary>
    /// A block read consists only of reading the header boxes, and its result is returned as is.
    /// </summary>
    public override bool TryReadBlock(ImageState state, BufferedStreamState stream)
    {
        return ReadHeaderBoxes(state, stream);
    }

    /// <summary>
    /// Header boxes are read before the image is decoded, and the returned result is the one from
    /// TryDecodeImage.
    /// </summary>
    public override bool TryReadPacket(BufferedStreamState stream, ImageState state, ref Jpeg2000Tile tile)
    {
        ReadHeaderBoxes(state, stream);
        return TryDecodeImage(stream, state, ref tile);
    }

    public override bool TryAdvanceToTile(ImageState state, ref uint tileIndex, ref uint dataSize, ref int left, ref int top, ref int right, ref int bottom, ref uint componentCount, ref bool goOn, BufferedStreamState stream, MemoryTracker tracker)
    {
        return base.TryAdvanceToTile(state, ref tileIndex, ref dataSize, ref left, ref top, ref right, ref bottom, ref componentCount, ref goOn, stream, tracker);
    }

    /// <summary>
    /// Association 0 or 65535 only tags the component the entry's channel names, and only if that
    /// channel is within the component count. Any other association moves the component to slot
    /// association-1 by swapping, then rewrites both entries to record the new positions. For
    /// example, channel 0 with association 3 swaps components 0 and 2.
    /// </summary>
    private void ApplyChannelDefinitions(Jpeg2000Tile tile, ImageDataBlock profile)
    {
        ushort index;
        ShortTriplet2[] entries = profile.GetSource().GetEntries();
        ChannelMask[] components;
        ushort channel, target, association;
        // The loop runs for the entry count the source reports rather than for the length of the
        // entries array.
        short count = profile.GetSource().GetEntryCount();
        components = tile.GetComponents();
        for (index = 0; index < count; index++)
        {
            association = (ushort)entries[index].GetThirdValue();
            if (association == 0 || association == 65535)
            {
                channel = (ushort)entries[index].GetFirstValue();
                if (channel < tile.GetComponentCount())
                {
                    components[channel].SetTag((ushort)entries[index].GetSecondValue());
                }
            }
            else
            {
                channel = (ushort)entries[index].GetFirstValue();
                target = (ushort)(association - 1);
                if (channel != target)
                {
                    ChannelMask swap = (ChannelMask)components[channel].GetValue();
                    components[channel] = (ChannelMask)components[target].GetValue();
                    components[target] = swap;
                    // After the swap, the current entry records channel + 1 as its association,
                    // and the target entry is pointed back at its own channel. With channel 0 and
                    // association 3, entry 0's association becomes 1 and entry 2's becomes its
                    // first value plus 1.
                    entries[index].SetThirdValue((short)(channel + 1));
                    entries[target].SetThirdValue((short)(entries[target].GetFirstValue() + 1));
                }

                // After a swap, the slot at the channel index holds the component moved there from
                // the target, and that component receives the tag.
                components[channel].SetTag((ushort)entries[index].GetSecondValue());
            }
        }

        // Clearing the source marks the definitions as consumed, so TryDecodeTile does not apply
        // them again for this profile.
        profile.SetSource(null);
    }

    /// <summary>
    /// Returns false if any channel definition names a channel at or beyond the tile's component
    /// count. It also returns false if an association other than 0 or 65535 points at slot
    /// association - 1 out of range; with 3 components, association 4 gives slot 3 and fails.
    /// Segments are checked through ValidateSegments only when the first segment has a mapping.
    /// </summary>
    private bool CheckColor(Jpeg2000Tile tile, ImageDataBlock profile)
    {
        if (profile.GetSource() != null)
        {
            ShortTriplet2[] entries = profile.GetSource().GetEntries();
            for (short count = profile.GetSource().GetEntryCount(), index = 0; index < count; index++)
            {
                if ((ushort)entries[index].GetFirstValue() >= (long)tile.GetComponentCount())
                {
                    return false;
                }

                ushort association = (ushort)entries[index].GetThirdValue();
                if (association != 0 && association != 65535 && (uint)(association - 1) >= tile.GetComponentCount())
                {
                    return false;
                }
            }
        }

        if (profile.GetSegments() != null && profile.GetSegments().Length != 0 && profile.GetSegments()[0].GetMapping() != null && !ValidateSegments(tile, profile))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads a box header made of a big-endian 32-bit length, stored in the box's first index, and
    /// a second 32-bit value, stored in its second index. On return, bytesRead tells the caller how
    /// many header bytes were consumed: 8 normally, or 16 when an extended length follows.
    /// </summary>
    private bool ReadBoxHeader(ChannelValues box, ref uint bytesRead, BufferedStreamState stream)
    {
        uint offset;
        byte[] header = new byte[8];
        offset = 0u;
        // Fewer than 8 bytes means the stream ended inside the header, so the method fails with
        // bytesRead holding the partial count.
        bytesRead = BigEndianConverter3.ReadIntoBuffer(stream, header, ref offset, 8u);
        if (bytesRead != 8u)
        {
            return false;
        }

        uint value = 0u;
        offset = 0u;
        BigEndianConverter3.ReadBigEndianUInt32(header, offset, ref value, 4u);
        offset += 4u;
        box.SetFirstIndex((int)value);
        value = (uint)box.GetSecondIndex();
        BigEndianConverter3.ReadBigEndianUInt32(header, offset, ref value, 4u);
        box.SetSecondIndex((int)value);
        uint extraRead;
        // A length of 0 means the box runs to the end of the stream, so the remaining length plus
        // the header already read is used.
        if (box.GetFirstIndex() == 0)
        {
            long remaining = BigEndianConverter3.GetRemainingLength(stream);
            box.SetFirstIndex((int)(remaining + bytesRead));
            return true;
        }

        // A length of 1 means a 64-bit length follows in the next 8 bytes. It is accepted only
        // when its high 32 bits are zero, and the low 32 bits become the box length; for example,
        // 00 00 00 00 00 00 01 00 gives 256.
        if (box.GetFirstIndex() == 1)
        {
            uint highPart = 0u;
            offset = 0u;
            extraRead = BigEndianConverter3.ReadIntoBuffer(stream, header, ref offset, 8u);
            if (extraRead != 8u)
            {
                // On a short read the partial count is added, so bytesRead still covers every byte
                // consumed.
                if (extraRead > 0u)
                {
                    bytesRead = bytesRead + extraRead;
                }

                return false;
            }

            // Both 8-byte parts were read in full, so 16 header bytes have been consumed.
            bytesRead = 16u;
            offset = 0u;
            BigEndianConverter3.ReadBigEndianUInt32(header, offset, ref highPart, 4u);
            // A non-zero high part means a length that needs more than 32 bits, which the
            // int-valued first index cannot hold, so the header is rejected.
            if (highPart != 0u)
            {
                return false;
            }

            value = (uint)box.GetFirstIndex();
            offset += 4u;
            BigEndianConverter3.ReadBigEndianUInt32(header, offset, ref value, 4u);
            box.SetFirstIndex((int)value);
        }

        return true;
    }
}
