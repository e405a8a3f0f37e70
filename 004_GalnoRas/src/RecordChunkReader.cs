/*
 * Reassembles serialized objects that may arrive split over several records, then deserializes
 * each one through RecordReader2 and registers it with the handler under its id. ReadChunk keeps
 * the object in progress in fields between calls, so the records of one object must be fed in
 * order. CreateLoadedObject resets that state once the object is complete. The header and reader
 * are fetched from the handler at each access.
 */
using System.IO;

internal sealed class RecordChunkReader
{
    [Index]
    private readonly RecordProcessor _handler;

    /// <summary>
    /// Holds the bytes gathered so far for the current object, and is null between objects.
    /// </summary>
    private MemoryStream _objectStream;
    private int _objectId;
    private RecordType _targetStorageType;
    /// <summary>
    /// The expected total size, which only the split path compares against.
    /// </summary>
    private int _objectLength;
    private bool _isSplitted;

    public RecordChunkReader(RecordProcessor handler)
    {
        _handler = handler;
    }

    public void ReadChunk()
    {
        // The compression flag, type and id come from separate parts of the header's extension
        // flags.
        bool compressed = Info.GetExtensions().GetFlag(0);
        var type = (RecordType)Info.GetExtensions().GetFlag(1, 7);
        int id = Info.GetExtensions().GetFlag(8, 15);

        // A continuation keeps the type and id from the first record, and its own leading int is
        // read and discarded.
        if (_isSplitted)
        {
            Reader.ReadInt32();
            var buffer = Reader.ReadBytes(Info.GetElementId() - 4);
            _objectStream.Write(buffer, 0, buffer.Length);

            // The object is complete when a record lacks the compressed flag or when the gathered
            // bytes reach the length given by the first record.
            if (!compressed || _objectStream.Length >= _objectLength)
            {
                CreateLoadedObject();
            }
        }
        else
        {
            // initialize parameters
            _objectStream = new MemoryStream();
            _targetStorageType = type;
            _objectId = id;

            if (compressed)
            {
                // the stream is splitted; 
                // the first portion of data contains the total length
                _isSplitted = true;
                // The first int is the total length, and the remaining record bytes
                // (Info.GetElementId() minus the 4 just read) start the buffer.
                _objectLength = Reader.ReadInt32();
                var data = Reader.ReadBytes(Info.GetElementId() - 4);
                _objectStream.Write(data, 0, data.Length);
            }
            else
            {
                // An uncompressed record holds the whole object, so it is deserialized at once.
                _objectLength = Info.GetElementId();
                var data = Reader.ReadBytes(Info.GetElementId());
                _objectStream.Write(data, 0, data.Length);
                CreateLoadedObject();
            }
        }
    }

    private void CreateLoadedObject()
    {
        _objectStream.Position = 0;
        var serializer = new RecordReader2(_objectStream, _handler);

        // Any deserialization exception is swallowed, so a failing object is simply not
        // registered; null results and unlisted types are skipped too.
        try
        {
            switch (_targetStorageType)
            {
                case RecordType.Brush:
                    var brush = serializer.CreateBrush();
                    if (brush != null)
                        _handler.GetHandler().Register(_objectId, brush);
                    break;
                case RecordType.Value:
                    var value = serializer.CreateValue();
                    if (value != null)
                        _handler.GetHandler().Register(_objectId, value);
                    break;
                case RecordType.Path:
                    var path = serializer.CreatePath();
                    if (path != null)
                        _handler.GetHandler().Register(_objectId, path);
                    break;
                case RecordType.Region:
                    var region = serializer.CreateRegion();
                    if (region != null)
                        _handler.GetHandler().Register(_objectId, region);
                    break;
                case RecordType.DataModel:
                    var model = serializer.CreateDataModel();
                    if (model != null)
                        _handler.GetHandler().Register(_objectId, model);
                    break;
                case RecordType.Font:
                    var font = serializer.CreateFont();
                    if (font != null)
                        _handler.GetHandler().Register(_objectId, font);
                    break;
                case RecordType.Annotation:
                    var annotation = serializer.CreateAnnotation();
                    if (annotation != null)
                        _handler.GetHandler().Register(_objectId, annotation);
                    break;
            }
        }
        catch
        {
        }

        // clean up resources
        _objectStream.Close();
        // Clearing the split flag makes the next ReadChunk start a new object.
        _objectStream = null;
        _isSplitted = false;
    }

    private RecordHeader Info
    {
        get
        {
            return _handler.GetAdapter();
        }
    }

    private BinaryDataReader Reader
    {
        get
        {
            return _handler.GetProvider();
        }
    }
}
