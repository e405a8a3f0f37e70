using System;
using System.IO;
using Aspose.PSD;

/// <summary>
/// Сериализатор изображений.
/// </summary>
internal sealed class ImageSerializer : IBinarySerializer
{
    /// <summary>
    /// Создает новый экземпляр сериализатора изображений.
    /// </summary>
    public ImageSerializer()
    {
    }

    /// <summary>
    /// Производит сериализацию объекта.
    /// </summary>
    /// <param name="value">Объект для сериализации.</param>
    /// <param name="writer">Поток записи.</param>
    public void WriteObject(Object value, BinaryWriter writer)
    {
        // The flag is written first so that the reader can return null without reading a length.
        writer.Write(value != null);
        if (value == null)
            return;
        var image = (Image)value;
        Stream stream = writer.BaseStream;
        long lengthPosition = stream.Position;
        // The end position is written back here after the image is saved, so the length slot has
        // to be reserved now.
        writer.Write((long)0);
        image.Save(new BoundedStream(stream, 0L));
        // The stored value is the stream end after the save, an absolute position rather than a
        // length, so the image must be written at the end of the stream.
        long end = stream.Length;
        stream.Position = lengthPosition;
        writer.Write(end);
        stream.Position = end;
    }

    /// <summary>
    /// Производит десериализацию потока.
    /// </summary>
    /// <param name="reader">Поток чтения.</param>
    public Object ReadObject(BinaryReader reader)
    {
        bool hasValue = reader.ReadBoolean();
        if (!hasValue)
            return null;
        // The value read is the absolute end position written by WriteObject.
        long end = reader.ReadInt64();
        Stream stream = reader.BaseStream;
        try
        {
            return Image.Load(new BoundedStream(stream, 0L));
        }
        catch 
        {
            // A failed load returns null, and finally still moves the stream past the image, so
            // the next value stays aligned.
            return null;
        }
        finally
        {
            stream.Position = end;
        }
    }

    /// <summary>
    /// Производит десериализацию потока.
    /// </summary>
    /// <param name="reader">Поток чтения.</param>
    /// <param name="options">Параметры загрузки.</param>
    /// <returns>Загруженное изображение или null.</returns>
    public Object ReadImageWithOptions(BinaryReader reader, LoadOptions options)
    {
        bool hasValue = reader.ReadBoolean();
        if (!hasValue)
            return null;
        long end = reader.ReadInt64();
        Stream stream = reader.BaseStream;
        try
        {
            // As in ReadObject, the stream is always left at the stored end position, even when
            // the load fails.
            return Image.Load(new BoundedStream(stream, 0L), options);
        }
        catch 
        {
            return null;
        }
        finally
        {
            stream.Position = end;
        }
    }
}
