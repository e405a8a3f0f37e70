/// <summary>
/// Checks whether raw bytes really hold a JPEG, PNG or BMP image. IsValidData asks
/// ImageDecoder.GetImageKind for the kind, then runs the matching structural check on the same
/// bytes, while IsSupportedType answers for the kind alone. The JPEG and PNG checks walk segments
/// or chunks through a BinaryStreamReader2 over a MemoryStream and give up at the first sign of
/// truncation. The BMP check defers to TiffImageInfo.
/// </summary>
internal sealed class ImageFormatDetector : ImageDetectorBase
    {

        internal override bool IsValidData(byte[] data)
        {
            switch (ImageDecoder.GetImageKind(data))
            {
                case ImageKind.Jpeg:
                    return IsJpeg(data);
                case ImageKind.Png:
                    return IsPng(data);
                case ImageKind.Bmp:
                    return IsBmp(data);
            }
            // Any other kind, including unrecognised data, is rejected.
            return false;
        }

        internal override bool IsSupportedType(ImageKind kind)
        {
            switch (kind)
            {
                case ImageKind.Jpeg:
                case ImageKind.Png:
                case ImageKind.Bmp:
                    return true;
            }
            return false;
        }

        internal static bool IsJpeg(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                BinaryStreamReader2 reader = new BinaryStreamReader2(stream);
                // The first two bytes are read and discarded without being checked.
                reader.ReadUInt16Reversed();
                if (stream.Length - stream.Position < 2)
                {
                    return false;
                }
                ushort marker = reader.ReadUInt16Reversed();
                // Segments are walked until a marker whose value masked with 65520 equals 65472,
                // apart from 65476 and 65484. For example, 65473 ends the loop and returns false,
                // while 65476 is skipped like any other segment.
                while ((marker & 65520) != 65472 || marker == 65476 || marker == 65484)
                {
                    if ((marker >= 65504 && marker <= 65506) || (marker >= 65517 && marker <= 65518))
                    {
                        return true;
                    }
                    if (stream.Length - stream.Position < 2)
                    {
                        return false;
                    }
                    ushort length = reader.ReadUInt16Reversed();
                    // Seeking length - 2 treats the stored length as including its own two bytes,
                    // which were just read.
                    stream.Seek(length - 2, System.IO.SeekOrigin.Current);
                    if (stream.Length - stream.Position < 2)
                    {
                        return false;
                    }
                    marker = reader.ReadUInt16Reversed();
                }
            }
            return false;
        }

        internal static bool IsPng(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                BinaryStreamReader2 reader = new BinaryStreamReader2(stream);
                stream.Position = 8L;
                string firstChunk = "" ;
                string lastChunk = "" ;
                bool isFirst = true;
                // Each pass needs eight bytes for the length and the four-character type; the
                // first eight bytes are skipped unchecked.
                while (stream.Position <= stream.Length - 8)
                {
                    uint length = reader.ReadUInt32Reversed();
                    string chunkType = new string(reader.ReadChars(4));
                    if (isFirst)
                    {
                        firstChunk = chunkType;
                        isFirst = false;
                    }
                    lastChunk = chunkType;
                    // A chunk whose data plus four trailing bytes would pass the end stops the
                    // walk, and its type still counts as the last one seen.
                    if (stream.Position + length + 4 > stream.Length)
                    {
                        break;
                    }
                    stream.Seek(length + 4, System.IO.SeekOrigin.Current);
                }
                return firstChunk == "IHDR" && lastChunk == "IEND";
            }
        }

        internal static bool IsBmp(byte[] data)
        {
            return (new TiffImageInfo(data)).IsSupportedLayout();
        }

    }
