/// <summary>
///  Обертка над <see cref="IEntryStore"/>.
/// </summary>
internal sealed class InternalWrapper : IEntryStore
{
    /// <summary>
    /// Создает новый экземпляр класса <see cref="InternalWrapper"/>.
    /// </summary>
    /// <param name="store">Исходное хранилище.</param>
    internal InternalWrapper(IEntryStore store)
        : base(store)
    {
    }
}
