using System.IO;
using System.Text;

internal static class BmpReader
{
    public static StateBlock2 ReadBitmap(string path, DecodeContext context, CacheNode cacheNode)
    {
        RecordHeader9 infoHeader = new RecordHeader9();
        ValueSlots[] channelSlots = new ValueSlots[3];
        HeaderFields fileHeader = new HeaderFields();
        int group = context.GetGroup();
        int code = context.GetCode();
        bool grayscale = true;
        using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite),
            Encoding.GetEncoding(28591)))
        {
            fileHeader.SetVersion((ushort)reader.Read());
            fileHeader.SetVersion((ushort)((reader.Read() << 8) + fileHeader.GetVersion()));
            if (fileHeader.GetVersion() != 19778)
            {
                return null;
            }
            fileHeader.SetDataSize((uint)reader.Read());
            fileHeader.SetDataSize((uint)((reader.Read() << 8) + fileHeader.GetDataSize()));
            fileHeader.SetDataSize((uint)((reader.Read() << 16) + fileHeader.GetDataSize()));
            fileHeader.SetDataSize((uint)((reader.Read() << 24) + fileHeader.GetDataSize()));
            fileHeader.SetWidth((ushort)reader.Read());
            fileHeader.SetWidth((ushort)((reader.Read() << 8) + fileHeader.GetWidth()));
            fileHeader.SetHeight((ushort)reader.Read());
            fileHeader.SetHeight((ushort)((reader.Read() << 8) + fileHeader.GetHeight()));
            fileHeader.SetCrc((uint)reader.Read());
            fileHeader.SetCrc((uint)((reader.Read() << 8) + fileHeader.GetCrc()));
            fileHeader.SetCrc((uint)((reader.Read() << 16) + fileHeader.GetCrc()));
            fileHeader.SetCrc((uint)((reader.Read() << 24) + fileHeader.GetCrc()));
            infoHeader.SetId((uint)reader.Read());
            infoHeader.SetId((uint)((reader.Read() << 8) + infoHeader.GetId()));
            infoHeader.SetId((uint)((reader.Read() << 16) + infoHeader.GetId()));
            infoHeader.SetId((uint)((reader.Read() << 24) + infoHeader.GetId()));
            if (infoHeader.GetId() != 40)
            {
                return null;
            }
            infoHeader.SetVersion((uint)reader.ReadUInt16());
            infoHeader.SetVersion(((uint)reader.ReadUInt16() << 16) + infoHeader.GetVersion());
            uint width = infoHeader.GetVersion();
            infoHeader.SetSize((uint)reader.ReadInt16());
            infoHeader.SetSize((uint)reader.ReadInt16() + infoHeader.GetSize());
            uint height = infoHeader.GetSize();
            infoHeader.SetType((ushort)reader.Read());
            infoHeader.SetType((ushort)((reader.Read() << 8) + infoHeader.GetType()));
            infoHeader.SetCount((ushort)reader.Read());
            infoHeader.SetCount((ushort)((reader.Read() << 8) + infoHeader.GetCount()));
            infoHeader.SetChecksum((uint)reader.Read());
            infoHeader.SetChecksum((uint)((reader.Read() << 8) + infoHeader.GetChecksum()));
            infoHeader.SetChecksum((uint)((reader.Read() << 16) + infoHeader.GetChecksum()));
            infoHeader.SetChecksum((uint)((reader.Read() << 24) + infoHeader.GetChecksum()));
            infoHeader.SetReserved((uint)reader.Read());
            infoHeader.SetReserved((uint)((reader.Read() << 8) + infoHeader.GetReserved()));
            infoHeader.SetReserved((uint)((reader.Read() << 16) + infoHeader.GetReserved()));
            infoHeader.SetReserved((uint)((reader.Read() << 24) + infoHeader.GetReserved()));
            infoHeader.SetOffset((uint)reader.Read());
            infoHeader.SetOffset((uint)((reader.Read() << 8) + infoHeader.GetOffset()));
            infoHeader.SetOffset((uint)((reader.Read() << 16) + infoHeader.GetOffset()));
            infoHeader.SetOffset((uint)((reader.Read() << 24) + infoHeader.GetOffset()));
            infoHeader.SetLength((uint)reader.Read());
            infoHeader.SetLength((uint)((reader.Read() << 8) + infoHeader.GetLength()));
            infoHeader.SetLength((uint)((reader.Read() << 16) + infoHeader.GetLength()));
            infoHeader.SetLength((uint)((reader.Read() << 24) + infoHeader.GetLength()));
            infoHeader.SetFlags((uint)reader.Read());
            infoHeader.SetFlags((uint)((reader.Read() << 8) + infoHeader.GetFlags()));
            infoHeader.SetFlags((uint)((reader.Read() << 16) + infoHeader.GetFlags()));
            infoHeader.SetFlags((uint)((reader.Read() << 24) + infoHeader.GetFlags()));
            infoHeader.SetExtra((uint)reader.Read());
            infoHeader.SetExtra((uint)((reader.Read() << 8) + infoHeader.GetExtra()));
            infoHeader.SetExtra((uint)((reader.Read() << 16) + infoHeader.GetExtra()));
            infoHeader.SetExtra((uint)((reader.Read() << 24) + infoHeader.GetExtra()));
            if (infoHeader.GetCount() == 24)
            {
                long rowBytes = 3L * width;
                long rowSize = rowBytes + (((rowBytes & 3) > 0) ? (4 - (rowBytes & 3)) : 0);
                if (rowSize * height > int.MaxValue)
                {
                    return null;
                }
                int channelCount = 3;
                CodecInfo colorSpace = CodecInfo.Srgb;
                for (int channel = 0; channel < channelCount; channel++)
                {
                    channelSlots[channel] = new ValueSlots();
                    channelSlots[channel].SetSlot6(8u);
                    channelSlots[channel].SetSlot7(8u);
                    channelSlots[channel].SetSlot8(0u);
                    channelSlots[channel].SetSlot0((uint)group);
                    channelSlots[channel].SetSlot1((uint)code);
                    channelSlots[channel].SetSlot2(width);
                    channelSlots[channel].SetSlot3(height);
                }
                StateBlock2 image = StateBlock2.avvy((uint)channelCount, channelSlots, colorSpace, cacheNode);
                image.SetAlpha((uint)context.GetOrigin());
                image.SetBeta((uint)context.GetExtent());
                image.SetGamma(image.GetAlpha() + (width - 1) * (uint)group + 1);
                image.SetDelta(image.GetBeta() + (height - 1) * (uint)code + 1);
                reader.BaseStream.Seek(fileHeader.GetCrc(), SeekOrigin.Begin);
                uint padding = (((3 * width & 3) > 0) ? ((uint)(4 - ((3 * width) & 3))) : 0u);
                byte[] data = new byte[((3 * width) + padding) * height];
                if (reader.Read(data, 0, (int)((3 * width + padding) * height)) != (3 * width + padding) * height)
                {
                    return null;
                }
                var red = image.GetSegments()[0].dplg().dsqb();
                var green = image.GetSegments()[1].dplg().dsqb();
                var blue = image.GetSegments()[2].dplg().dsqb();
                int pixelIndex = 0;
                for (uint row = 0u; row < height; row++)
                {
                    uint rowStart = (3 * width + padding) * (height - 1 - row);
                    for (uint column = 0u; column < width; column++)
                    {
                        red[pixelIndex] = data[(int)rowStart + 3 * (int)column + 2];
                        green[pixelIndex] = data[(int)rowStart + 3 * (int)column + 1];
                        blue[pixelIndex] = data[(int)rowStart + 3 * (int)column];
                        pixelIndex++;
                    }
                }
                return image;
            }
            if (infoHeader.GetCount() == 8 && infoHeader.GetChecksum() == 0)
            {
                if (infoHeader.GetFlags() == 0 || infoHeader.GetFlags() > 256)
                {
                    infoHeader.SetFlags(256u);
                }
                byte[] redPalette = new byte[256];
                byte[] greenPalette = new byte[256];
                byte[] bluePalette = new byte[256];
                bool hasColorEntry = false;
                for (int entry = 0; entry < infoHeader.GetFlags(); entry++)
                {
                    bluePalette[entry] = (byte)reader.Read();
                    greenPalette[entry] = (byte)reader.Read();
                    redPalette[entry] = (byte)reader.Read();
                    reader.Read();
                    if (redPalette[entry] != greenPalette[entry] || redPalette[entry] != bluePalette[entry])
                    {
                        hasColorEntry = true;
                    }
                }
                if (hasColorEntry)
                {
                    grayscale = false;
                }
                reader.BaseStream.Seek(fileHeader.GetCrc(), SeekOrigin.Begin);
                // Rows are padded to a whole multiple of four bytes.
                width = (infoHeader.GetVersion() + 3) & ~3u;
                height = infoHeader.GetSize();
                if ((long)width * height > int.MaxValue)
                {
                    return null;
                }
                int channelCount = grayscale ? 1 : 3;
                CodecInfo colorSpace = grayscale ? CodecInfo.Gray : CodecInfo.Srgb;
                for (int channel = 0; channel < channelCount; channel++)
                {
                    channelSlots[channel] = new ValueSlots();
                    channelSlots[channel].SetSlot6(8u);
                    channelSlots[channel].SetSlot7(8u);
                    channelSlots[channel].SetSlot8(0u);
                    channelSlots[channel].SetSlot0((uint)group);
                    channelSlots[channel].SetSlot1((uint)code);
                    channelSlots[channel].SetSlot2(infoHeader.GetVersion());
                    channelSlots[channel].SetSlot3(height);
                }
                StateBlock2 image = StateBlock2.avvy((uint)channelCount, channelSlots, colorSpace, cacheNode);
                image.SetAlpha((uint)context.GetOrigin());
                image.SetBeta((uint)context.GetExtent());
                image.SetGamma(image.GetAlpha() + (infoHeader.GetVersion() - 1) * (uint)group + 1);
                image.SetDelta(image.GetBeta() + (height - 1) * (uint)code + 1);
                byte[] data = new byte[width * height];
                if (reader.Read(data, 0, (int)(width * height)) != width * height)
                {
                    return null;
                }
                if (grayscale)
                {
                    int grayIndex = 0;
                    var gray = image.GetSegments()[0].dplg().dsqb();
                    for (int pixel = 0; pixel < width * height; pixel++)
                    {
                        if (pixel % width < infoHeader.GetVersion())
                        {
                            byte paletteIndex = data[width * height - (long)(pixel / width + 1) * (long)width + pixel % width];
                            gray[grayIndex] = redPalette[paletteIndex];
                            grayIndex++;
                        }
                    }
                    return image;
                }
                int colorIndex = 0;
                var red = image.GetSegments()[0].dplg().dsqb();
                var green = image.GetSegments()[1].dplg().dsqb();
                var blue = image.GetSegments()[2].dplg().dsqb();
                for (int pixel = 0; pixel < width * height; pixel++)
                {
                    if (pixel % width < infoHeader.GetVersion())
                    {
                        byte paletteIndex = data[width * height - (pixel / width + 1) * width + pixel % width];
                        red[colorIndex] = redPalette[paletteIndex];
                        green[colorIndex] = greenPalette[paletteIndex];
                        blue[colorIndex] = bluePalette[paletteIndex];
                        colorIndex++;
                    }
                }
                return image;
            }
            if (infoHeader.GetCount() == 8 && infoHeader.GetChecksum() == 1)
            {
                if ((long)width * height > int.MaxValue)
                {
                    return null;
                }
                if (infoHeader.GetFlags() == 0 || infoHeader.GetFlags() > 256)
                {
                    infoHeader.SetFlags(256u);
                }
                byte[] redPalette = new byte[256];
                byte[] greenPalette = new byte[256];
                byte[] bluePalette = new byte[256];
                bool hasColorEntry = false;
                for (int entry = 0; entry < infoHeader.GetFlags(); entry++)
                {
                    bluePalette[entry] = (byte)reader.Read();
                    greenPalette[entry] = (byte)reader.Read();
                    redPalette[entry] = (byte)reader.Read();
                    reader.Read();
                    if (redPalette[entry] != greenPalette[entry] || redPalette[entry] != bluePalette[entry])
                    {
                        hasColorEntry = true;
                    }
                }
                if (hasColorEntry)
                {
                    grayscale = false;
                }
                int channelCount = grayscale ? 1 : 3;
                CodecInfo colorSpace = grayscale ? CodecInfo.Gray : CodecInfo.Srgb;
                for (int channel = 0; channel < channelCount; channel++)
                {
                    channelSlots[channel] = new ValueSlots();
                    channelSlots[channel].SetSlot6(8u);
                    channelSlots[channel].SetSlot7(8u);
                    channelSlots[channel].SetSlot8(0u);
                    channelSlots[channel].SetSlot0((uint)group);
                    channelSlots[channel].SetSlot1((uint)code);
                    channelSlots[channel].SetSlot2(width);
                    channelSlots[channel].SetSlot3(height);
                }
                StateBlock2 image = StateBlock2.avvy((uint)channelCount, channelSlots, colorSpace, cacheNode);
                image.SetAlpha((uint)context.GetOrigin());
                image.SetBeta((uint)context.GetExtent());
                image.SetGamma(image.GetAlpha() + (width - 1) * (uint)group + 1);
                image.SetDelta(image.GetBeta() + (height - 1) * (uint)code + 1);
                return image;
            }
            return null;
        }
    }
}
