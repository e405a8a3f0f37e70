/// <summary>
/// Contract for renting T arrays by requested length, plus a parameterless Reset.
/// </summary>
internal interface IBufferPool<T>
{
    T[] Rent(int length);

    void Reset();
}
