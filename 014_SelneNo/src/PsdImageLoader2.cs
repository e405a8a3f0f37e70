/*
 * Recognises and parses one image resource block from a stream. IsValidHeader reads eight bytes
 * and checks them as two big-endian integers against two fixed values. ReadHeader then seeks to
 * absolute position 8, checks a fixed 16-byte field, fills a VectorOriginDescriptor through
 * ReadDescriptor and skips any padding up to the declared length. Because of that absolute seek,
 * the eight checked bytes are expected at the start of the container. Neither method uses
 * headerDataOffset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelneNo;

/// <summary>
/// Класс загружает блок ресурса изображения.
/// </summary>
[Tag]
internal sealed class PsdImageLoader2 : IStreamProbe
{
    /// <summary>
    ///	Метод фильтрует нужный блок.
    ///	</summary>
    ///	<param name="streamContainer">Контейнер данных изображения.</param>
    ///	<param name="headerDataOffset">Смещение относительно начала структуры заголовка.</param>
    ///	<returns>Булево значение, подтверждающее прохождение фильтра или его отсутствие.</returns>
    public bool IsValidHeader(StreamContainer streamContainer, int headerDataOffset)
    {
        bool passed = false;
        byte[] blockHeader = new byte[8];
        // A short read, such as a stream with fewer than eight bytes left, leaves passed false
        // instead of throwing.
        if (streamContainer.Read(blockHeader) == blockHeader.Length)
        {
            int blockSignature = ByteOrderConverter.ReadInt32BigEndian(blockHeader, 0);
            int blockID = ByteOrderConverter.ReadInt32BigEndian(blockHeader, 4);
            // Both integers must match. A matching signature with a different ID still fails the
            // filter.
            passed = (943868237 == blockSignature && 1987012459 == blockID);
        }
        return passed;
    }

    /// <summary>
    ///Метод создаёт объект блока.
    ///</summary>
    ///<param name="streamContainer">Контейнер данных изображения.</param>
    ///<param name="headerDataOffset">Смещение относительно начала структуры заголовка.</param>
    ///<returns>Объект блока изображения.</returns>
    public ResourceBase ReadHeader(StreamContainer streamContainer, int headerDataOffset)
    {
        streamContainer.Seek(8L, SelneNo.SeekOrigin.Begin);
        // The length counts bytes from just after this field. That is why thumbnailDataStart is
        // taken from the position right after it.
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4L), 0);
        long thumbnailDataStart = streamContainer.Position;
        byte[] afterLength = PsdIoHelpers.ReadBytes(streamContainer, 8L);
        int version = ByteOrderConverter.ReadInt32BigEndian(afterLength, 0);
        int widthBytes = ByteOrderConverter.ReadInt32BigEndian(afterLength, 4);
        // Any value other than 16 in the second integer after the length aborts parsing with
        // PsdImageException before the descriptor object is created.
        if (16 != widthBytes)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312894424));
        }

        VectorOriginDescriptor thumbnailBlock = new VectorOriginDescriptor();
        thumbnailBlock.Version = version;
        ReadDescriptor(streamContainer, thumbnailBlock);
        // Example: start 12, length 100 and a descriptor ending at 104 leave 8 bytes that are read
        // and discarded, so the stream ends at 112. If the descriptor ran past the declared
        // length, nothing is skipped.
        if (thumbnailDataStart + length > streamContainer.Position)
        {
            // padding exists
            long remainingLength = thumbnailDataStart + length - streamContainer.Position;
            PsdIoHelpers.ReadBytes(streamContainer, remainingLength);
        }

        return thumbnailBlock;
    }

    /// <summary>
    /// Метод читает дескриптор блока.
    /// </summary>
    /// <param name="streamContainer">Контейнер данных изображения.</param>
    /// <param name="thumbnailBlock">Заполняемый блок.</param>
    private static void ReadDescriptor(StreamContainer streamContainer, VectorOriginDescriptor thumbnailBlock)
    {
        // The descriptor begins with a byte-swapped Unicode name followed by a length-prefixed
        // class identifier. Both go to the block together.
        string str = PsdIoHelpers.ReadSwappedUnicodeString(streamContainer);
        ClassIdentifier bgr = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(streamContainer));
        thumbnailBlock.SetClassInfo(str, bgr);

        // A count of zero or below makes the loop run no times and yields an empty item array.
        int cntTables = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4L), 0);
        List<KeyedStreamBlock> tables = new List<KeyedStreamBlock>();
        for (int i = 0; i < cntTables; i++)
        {
            // Items are read from the container's underlying Stream rather than through the
            // container itself.
            KeyedStreamBlock table = FormatHandlerRegistry2.LoadImage(streamContainer.Stream);
            tables.Add(table);
        }

        thumbnailBlock.SetItems(tables.ToArray());
    }
}
