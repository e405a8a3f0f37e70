// ReSharper disable once CheckNamespace
internal static class TypeSizeCache<T>
{
    #region Fields

    /// <summary>
    /// Computed once per closed type T, on first access.
    /// </summary>
    public static readonly int Size = ArrayHelper2.GetElementSize(typeof(T));

    #endregion
}
