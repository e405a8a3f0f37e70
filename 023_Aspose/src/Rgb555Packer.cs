/// <summary>
/// Represents the 15 bit (32.768 colours) image encoder.<para />
/// Предоставляет кодировщик изображения в 15 бит (32768 цветов).
/// </summary>
internal sealed class Rgb555Packer : PixelConverter4
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb555Packer"/> class.<para />
    /// Инициализирует новый эеземпляр класса
    /// <see cref="Rgb555Packer"/>.
    /// </summary>
    public Rgb555Packer()
    {
    }

    /// <summary>
    /// Converts the samples.<para />
    /// Преобразует пиксельные данные.
    /// </summary>
    /// <param name="input">Массив байтов, что состоит из пиксельных данных.<para />
    /// The array of bytes, which contains image data.</param>
    /// <param name="srcOffset">Значение сдвига для массива данных <paramref name="input"/>.<para />
    /// The value of offset for input array of data, what will be transformed.</param>
    /// <param name="srcWidth">Ширина изображения.<para />
    /// The width of the image.</param>
    /// <param name="width">Ширина, которая должна быть преобразована.<para />
    /// The width of data, which will be processed.</param>
    /// <param name="lines">Количество линий, которые требуют обработки.<para />
    /// The number of lines to process.</param>
    /// <param name="target">Массив данных, куда будут записана результат преобразований.
    /// The data destination, to recording the results of the conversions.</param>
    /// <param name="targetOffset">Значение сдвига для выходного массива данных.<para />
    /// The value of offset for output array of data.</param>
    /// <param name="targetWidth">Ширина цели.<para />
    /// The Width of the target.</param>
    protected override void PackRgb555(
        byte[] input, int srcOffset, int srcWidth, int width, int lines, byte[] target, int targetOffset, int targetWidth)
    {
        for (int line = 0; line < lines; line++)
        {
            int sourceIndex, targetIndex;

            var rowStart = srcOffset + u * line;
            targetIndex = line * targetWidth + targetOffset;

            for (var x = 0; x < width; x++)
            {
                sourceIndex = x * 3 + rowStart;

                var first = input[sourceIndex++];
                var second = input[sourceIndex++];
                var third = input[sourceIndex];

                var packed =
                      (int)(0x1f & ((int)(first / 8.225806451612904 + 0.5)))
                    | (int)(0x1f & ((int)(second / 8.225806451612904 + 0.5))) << 0x5
                    | (int)(0x1f & ((int)(third / 8.225806451612904 + 0.5))) << 0xa;

                target[targetIndex++] = (byte)packed;
                target[targetIndex++] = (byte)((packed & 0xff00) >> 0x8);
            }
        }
    }
}
