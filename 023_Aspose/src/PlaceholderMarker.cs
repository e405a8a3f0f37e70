[Marker]
internal sealed class PlaceholderMarker
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlaceholderMarker"/> class.<para />
    /// Инициализирует новый эеземпляр класса <see cref="PlaceholderMarker"/>.
    /// </summary>
    public PlaceholderMarker()
    {
    }
}
