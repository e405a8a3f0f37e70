using Aspose.PSD;

/// <summary>
/// Класс записи пикселей со смещением.
/// </summary>
internal sealed class OffsetPixelWriter : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Приемник пикселей.
    /// </summary>
    private readonly IArgbPixelSaver saver;

    /// <summary>
    /// Точка для определения координат начала вывода пикселей.
    /// </summary>
    private Point origin;

    /// <summary>
    /// Создает новый экземпляр класса <see cref="OffsetPixelWriter"/>.
    /// </summary>
    /// <param name="target">Приемник пикселей.</param>
    public OffsetPixelWriter(IArgbPixelSaver target)
        : this(target, new Point(0, 0))
    {
    }

    /// <summary>
    /// Создает новый экземпляр класса <see cref="OffsetPixelWriter"/>.
    /// </summary>
    /// <param name="target">Приемник пикселей.</param>
    /// <param name="offset">Точка для определения координат начала вывода пикселей.</param>
    public OffsetPixelWriter(IArgbPixelSaver target, Point offset)
    {
        this.saver = target;
        this.origin = offset;
    }

    /// <summary>
    /// Производит запись 32-битных пикселей в приемник со смещением области.
    /// </summary>
    /// <param name="rectangle">Область пикселей.</param>
    /// <param name="pixels">Пиксели для записи.</param>
    /// <param name="start">Начало области.</param>
    /// <param name="end">Конец области.</param>
    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // The offset position is clamped to be non-negative, but the width and height stay the
        // same, so a negative offset shifts the area rather than cropping it.
        var target = new Rectangle(System.Math.Max(0, rectangle.Left + this.origin.X), System.Math.Max(0, rectangle.Top + this.origin.Y), rectangle.Width, rectangle.Height);
        this.saver.SaveArgb32Pixels(target, pixels);
    }
}
