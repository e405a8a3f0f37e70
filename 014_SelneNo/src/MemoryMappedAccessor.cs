/// <summary>
/// Backs storage with a memory mapping of the temporary file whose path is kept by the base
/// storage. The mapping is created on demand by CreateMappedFile, with the current data length as
/// its capacity. This happens when an accessor is requested or when a copy writes to an unmapped
/// destination. UpdateLength re-creates an existing mapping so it follows the new length, and
/// ReleaseManagedResources disposes it. CopyRange checks its arguments against both data lengths
/// and then copies through short-lived view streams in 65536-byte chunks.
/// </summary>
internal sealed class MemoryMappedAccessor : TempFileBackedStorage
{
    /// <summary>
    /// Null until CreateMappedFile runs, and null again after release.
    /// </summary>
    private System.IO.MemoryMappedFiles.MemoryMappedFile mappedFile;

    public System.IO.MemoryMappedFiles.MemoryMappedFile GetMappedFile()
    {
        return mappedFile;
    }

    private void SetMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile file)
    {
        mappedFile = file;
    }

    public static void CopyRange(MemoryMappedAccessor source, long sourceOffset, MemoryMappedAccessor destination, long destinationOffset, long count)
    {
        // Checks run in a fixed order: count, null arguments, start offsets, then end positions,
        // and the first failure throws. Start offsets must lie strictly inside the data even when
        // count is 0.
        if (count < 0L)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312922380), StringDecoder.DecodeString(312922371));
        }

        if (source == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312922403), StringDecoder.DecodeString(312922422));
        }

        if (destination == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312922328), StringDecoder.DecodeString(312922351));
        }

        if (sourceOffset < 0L || sourceOffset >= source.GetDataLength())
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312922250), StringDecoder.DecodeString(312922241));
        }

        if (destinationOffset < 0L || destinationOffset >= destination.GetDataLength())
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312922193), StringDecoder.DecodeString(312922212));
        }

        // The end may equal the length: offset 10 with count 6 on length 16 passes, while count 7
        // throws.
        if (sourceOffset + count > source.GetDataLength())
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312923082), StringDecoder.DecodeString(312923073));
        }

        if (destinationOffset + count > destination.GetDataLength())
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312923052), StringDecoder.DecodeString(312923043));
        }

        if (count == 0L)
        {
            return;
        }

        // An unmapped source makes the call return without copying anything and without an error.
        if (source.GetMappedFile() == null)
        {
            return;
        }

        if (destination.GetMappedFile() == null)
        {
            // The destination is mapped on demand so that the write views below have a mapping to
            // open.
            destination.CreateMappedFile();
        }

        while (count > 0L)
        {
            // Each pass copies at most 65536 bytes; count 150000 runs three passes of 65536, 65536
            // and 18928 bytes. Offsets and count always step by the full 65536, and the loop ends
            // once count reaches zero or below.
            long chunk = System.Math.Min(count, 65536L);
            using (System.IO.MemoryMappedFiles.MemoryMappedViewStream sourceView = source.GetMappedFile().CreateViewStream(sourceOffset, chunk, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
            {
                using (System.IO.MemoryMappedFiles.MemoryMappedViewStream destinationView = destination.GetMappedFile().CreateViewStream(destinationOffset, chunk, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Write))
                {
                    // Both views are disposed after every chunk, so at most two views are open at
                    // any time.
                    sourceView.CopyTo(destinationView, (int)chunk);
                }
            }

            sourceOffset += 65536L;
            destinationOffset += 65536L;
            count -= 65536L;
        }
    }

    public override StructMarshal<T> CreateAccessorForValueTypes<T>(int length)
    {
        if (GetMappedFile() == null)
        {
            CreateMappedFile();
        }

        return new MappedArrayAccessor<T>(this, length);
    }

    public override StructMarshal<T> CreateAccessor<T>(SurrogateRegistry registry, long length)
    {
        if (GetMappedFile() == null)
        {
            CreateMappedFile();
        }

        return new MappedFileWriter<T>(this, registry, length);
    }

    public override void UpdateLength(long length)
    {
        // The base length is updated first so that CreateMappedFile sizes the new mapping from it;
        // an instance with no mapping stays unmapped.
        base.UpdateLength(length);
        if (GetMappedFile() == null)
        {
            return;
        }

        // The old mapping is disposed before a new one is opened on the same file.
        GetMappedFile().Dispose();
        CreateMappedFile();
    }

    protected override void ReleaseManagedResources()
    {
        if (GetMappedFile() != null)
        {
            GetMappedFile().Dispose();
            // Cleared after disposal so that the null checks elsewhere treat the instance as
            // unmapped.
            SetMappedFile(null);
        }

        base.ReleaseManagedResources();
    }

    protected override void CreateMappedFile()
    {
        // Backslashes in the path become forward slashes. The file is opened or created with no
        // map name, the current data length as capacity, and read-write access.
        SetMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(tempFilePath.Replace('\\', '/'), System.IO.FileMode.OpenOrCreate, (string)null, GetDataLength(), System.IO.MemoryMappedFiles.MemoryMappedFileAccess.ReadWrite));
    }
}
