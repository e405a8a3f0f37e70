/// <summary>
/// Validates a TGA image and computes the byte offset of each section. It starts after the 18-byte
/// header and adds the image ID, color map and image data, then, when dnjs is present, the
/// developer area, extension area and footer. Every step reads and advances one running offset, so
/// the call order fixes the layout, and the offsets are stored back into the image's objects. Any
/// inconsistency throws FormatException.
/// </summary>
internal sealed class TgaWriter2
{
    public void Write(SelneNo.FileFormats.Tga.TgaImage image)
    {
        if (image.dnjk() == null)
        {
            throw new System.FormatException(StringTable.GetString(1522905882));
        }

        if (image.dnjm() == null)
        {
            throw new System.FormatException(StringTable.GetString(1522761384));
        }

        var offset = 18u;
        int bytesPerPixel = 0;

        // bytesPerPixel is set by the image data step and later used to check the postage stamp
        // size, so image data must be computed before the extension area.
        this.CalculateImageIdOffset(image, ref offset);
        this.CalculateColorMapOffset(image, ref offset);
        this.CalculateImageDataOffset(image, ref offset, ref bytesPerPixel);

        if (image.dnjs() != null)
        {
            this.CalculateDeveloperAreaOffset(image, ref offset);
            this.CalculateExtensionAreaOffset(image, ref offset, bytesPerPixel);
            this.CalculateFooterOffset(image, ref offset);
        }
    }

    /// <summary>
    /// Without a table the stored offset is 0. A table must have exactly 1024 entries of 2 bytes
    /// each, so it adds 2048 bytes after its offset is recorded.
    /// </summary>
    private void CalculateColorCorrectionOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset)
    {
        if (image.dnjo().GetTagIds() == null)
        {
            image.dnjo().SetFlags(0);
        }
        else
        {
            if (image.dnjo().GetTagIds().Length != 1024)
            {
                throw new System.FormatException(StringTable.GetString(1522760049));
            }

            image.dnjo().SetFlags(offset);
            offset += (uint)(image.dnjo().GetTagIds().Length * 2);
        }
    }

    /// <summary>
    /// Runs only when the color map is enabled. Entry size is the entry bit count rounded up to
    /// bytes, and the entry count times that size must equal the map data length, so 256 entries of
    /// 24 bits need 768 bytes.
    /// </summary>
    private void CalculateColorMapOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset)
    {
        if (image.dnjk().IsEnabled())
        {
            if (image.dnjk().GetPalette() == null)
            {
                throw new System.FormatException(StringTable.GetString(1522759994));
            }

            if (image.dnjk().GetPalette().GetIndex() == 0)
            {
                throw new System.FormatException(StringTable.GetString(1522759951));
            }

            if (image.dnjm().GetPrimaryData() == null)
            {
                throw new System.FormatException(StringTable.GetString(1522760132));
            }

            int bpp = (int)System.Math.Ceiling((byte)image.dnjk().GetPalette().GetKind() / 8d);
            if (image.dnjk().GetPalette().GetIndex() * bpp != image.dnjm().GetPrimaryData().Length)
            {
                throw new System.FormatException(StringTable.GetString(1522760085));
            }

            offset += (uint)image.dnjm().GetPrimaryData().Length;
        }
    }

    /// <summary>
    /// Drops null entries and entries whose size is not positive, sorts the rest by djfn and
    /// rejects duplicate keys. It then assigns each entry's data offset in sorted order. The
    /// directory follows the data and takes 10 bytes per entry plus 2, so three entries add 32
    /// bytes and no entries add only 2.
    /// </summary>
    private void CalculateDeveloperAreaOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset)
    {
        if (image.dnjq() != null)
        {
            var count = image.dnjq().GetCount();
            for (var i = 0; i < count; i++)
            {
                if (image.dnjq()[i] == null || image.dnjq()[i].djft() <= 0)
                {
                    // Decrementing both count and i keeps the loop on the entry that shifted into
                    // the removed slot.
                    image.dnjq().GetItems().RemoveAt(i);
                    count--;
                    i--;
                }
            }

            if (image.dnjq().GetCount() <= 0)
            {
                image.dnjs().SetLanguageId(0);
            }

            if (image.dnjq().GetCount() > 1)
            {
                image.dnjq().GetItems().Sort((a, b) => a.djfn().CompareTo(b.djfn()));
                for (var i = 0; i < image.dnjq().GetCount() - 1; i++)
                {
                    if (image.dnjq()[i].djfn() == image.dnjq()[i + 1].djfn())
                    {
                        throw new System.FormatException(StringTable.GetString(1522759787));
                    }
                }
            }

            for (var i = 0; i < image.dnjq().GetCount(); i++)
            {
                image.dnjq()[i].djfq(offset);
                offset += (uint)image.dnjq()[i].djft();
            }

            image.dnjs().SetLanguageId(offset);
            offset += (uint)(image.dnjq().GetCount() * 10 + 2);
        }
        else
        {
            image.dnjs().SetLanguageId(0);
        }
    }

    /// <summary>
    /// The area size starts at 495 bytes and grows by any raw data length, truncated to ushort, so
    /// 100 raw bytes give 595. A missing modification time is set to the current UTC time. After
    /// the area's offset is recorded, the scan line table, postage stamp and color correction table
    /// follow in that order.
    /// </summary>
    private void CalculateExtensionAreaOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset, int bytesPerPixel)
    {
        if (image.dnjo() != null)
        {
            image.dnjo().SetOrder(495);
            if (image.dnjo().GetRawData() != null)
            {
                image.dnjo().SetOrder((ushort)(image.dnjo().GetOrder() + (ushort)image.dnjo().GetRawData().Length));
            }

            if (!image.dnjo().GetModified().HasValue)
            {
                image.dnjo().SetModified(System.DateTime.UtcNow);
            }

            image.dnjs().SetNameId(offset);
            offset += image.dnjo().GetOrder();

            this.CalculateScanLineOffset(image, ref offset);
            this.CalculatePostageStampOffset(image, ref offset, bytesPerPixel);
            this.CalculateColorCorrectionOffset(image, ref offset);
        }
        else
        {
            // Without an extension object its offset is 0, and none of its tables take space.
            image.dnjs().SetNameId(0);
        }
    }

    private void CalculateFooterOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset)
    {
        // The footer data must be exactly 26 bytes long.
        if (image.dnjs().GetBinaryData().Length != 26)
        {
            throw new System.FormatException(StringTable.GetString(1522759737));
        }

        offset += (uint)image.dnjs().GetBinaryData().Length;
    }

    /// <summary>
    /// The image ID length is capped at 255 bytes, or 254 when IsNameEncoded is true, so a
    /// 300-character encoded name counts as 254. A null name gives length 0.
    /// </summary>
    private void CalculateImageIdOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset)
    {
        if (image.dnjm().GetName() != null)
        {
            int maximumAllowedLength = 255;
            if (image.dnjm().IsNameEncoded())
            {
                maximumAllowedLength -= 1;
            }

            image.dnjk().SetLevel((byte)System.Math.Min(image.dnjm().GetName().Length, maximumAllowedLength));

            offset += image.dnjk().GetLevel();
        }
        else
        {
            image.dnjk().SetLevel(0);
        }
    }

    /// <summary>
    /// Skipped when the image type carries no data, which leaves bytesPerPixel at 0. Otherwise
    /// width times height times bytes per pixel must equal the pixel data length, so 100 by 50 at
    /// 32 bits needs 20,000 bytes.
    /// </summary>
    private void CalculateImageDataOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset, ref int bytesPerPixel)
    {
        if (image.dnjg() != SelneNo.FileFormats.Tga.Consts.TgaImageType.NoImageDataIsIncluded)
        {
            if (image.dnjk().GetMetadata() == null)
            {
                throw new System.FormatException(StringTable.GetString(1522759711));
            }

            if (image.dnjk().GetMetadata().GetBottom() == 0 || image.dnjk().GetMetadata().GetRight() == 0)
            {
                throw new System.FormatException(StringTable.GetString(1522759935));
            }

            if (image.dnjm().GetSecondaryData() == null)
            {
                throw new System.FormatException(StringTable.GetString(1522759847));
            }

            bytesPerPixel = (int)System.Math.Ceiling((byte)image.dnjk().GetMetadata().GetKind() / 8d);
            if (image.Width * image.Height * bytesPerPixel != image.dnjm().GetSecondaryData().Length)
            {
                throw new System.FormatException(StringTable.GetString(1522759818));
            }

            // For types from RunLengthEncodedColorMapped through CompressedBlackAndWhite in enum
            // order, the size counted is the length of aydu's result rather than the raw data, and
            // a null result throws.
            if (image.dnjg() >= SelneNo.FileFormats.Tga.Consts.TgaImageType.RunLengthEncodedColorMapped &&
                image.dnjg() <= SelneNo.FileFormats.Tga.Consts.TgaImageType.CompressedBlackAndWhite)
            {
                var encoded = RepeatedBlockReader.aydu(image.dnjm().GetSecondaryData(), image.Width, image.Height);
                if (encoded == null)
                {
                    throw new System.FormatException(StringTable.GetString(1522760527));
                }

                offset += (uint)encoded.Length;
            }
            else
            {
                offset += (uint)image.dnjm().GetSecondaryData().Length;
            }
        }
    }

    /// <summary>
    /// No stamp stores offset 0. Both dimensions must be nonzero and the payload present. The
    /// payload length must equal the two dimensions times bytesPerPixel, such as 64 × 64 × 3 =
    /// 12,288, but that check is skipped when the image has no data.
    /// </summary>
    private void CalculatePostageStampOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset, int bytesPerPixel)
    {
        if (image.dnjo().GetTransform() == null)
        {
            image.dnjo().SetWidth(0);
            return;
        }

        if (image.dnjo().GetTransform().GetKind() == 0 || image.dnjo().GetTransform().GetSubKind() == 0)
        {
            throw new System.FormatException(StringTable.GetString(1522760475));
        }

        if (image.dnjo().GetTransform().GetPayload() == null)
        {
            throw new System.FormatException(StringTable.GetString(1522760645));
        }

        var wait = image.dnjo().GetTransform().GetKind() * image.dnjo().GetTransform().GetSubKind() * bytesPerPixel;

        if (image.dnjg() != SelneNo.FileFormats.Tga.Consts.TgaImageType.NoImageDataIsIncluded &&
            image.dnjo().GetTransform().GetPayload().Length != wait)
        {
            throw new System.FormatException(StringTable.GetString(1522760593));
        }

        image.dnjo().SetWidth(offset);
        offset += (uint)image.dnjo().GetTransform().GetPayload().Length;
    }

    /// <summary>
    /// No table stores offset 0. Otherwise the table needs one entry per image row at 4 bytes each,
    /// so a 480-row image adds 1920 bytes.
    /// </summary>
    private void CalculateScanLineOffset(SelneNo.FileFormats.Tga.TgaImage image, ref uint offset)
    {
        if (image.dnjo().GetOffsets() == null)
        {
            image.dnjo().SetHeight(0);
            return;
        }

        if (image.dnjo().GetOffsets().Length != image.Height)
        {
            throw new System.FormatException(StringTable.GetString(1522760277));
        }

        image.dnjo().SetHeight(offset);
        offset += (uint)(image.dnjo().GetOffsets().Length * 4);
    }
}
