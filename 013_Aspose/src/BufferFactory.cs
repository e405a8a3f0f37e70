/// <summary>
/// Creates a paged buffer of width * height items over new memory backing returned through storage;
/// value types use a reflected generic call with width unless mode.idz() holds.
/// </summary>
internal static class BufferFactory
{
    public static PagedBuffer<T> CreateBuffer<T>(BlockMode mode, int width, int height, out TempStorage storage)
    {
        storage = new MemoryBacking(mode.idy(), width * (long)height);
        if (typeof(T).IsValueType && !mode.idz())
        {
            return (PagedBuffer<T>)storage.GetType().GetMethod(StringTable.d(2013427329)).MakeGenericMethod(typeof(T)).Invoke(storage, new object[1]
            {
                width
            });
        }

        return storage.xviFd<T>(mode.iea() ?? DefaultAllocator.d(), mode.c() * 1024 * 1024);
    }
}
