using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Класс фильтра прямоугольного размытия изображения.
/// </summary>
internal class RectangularBlurFilter : PixelFilterBase
{
    /// <summary>
    /// Ширина окна фильтра.
    /// </summary>
    private readonly int kernelWidth;

    /// <summary>
    /// Высота окна фильтра.
    /// </summary>
    private readonly int kernelHeight;

    /// <summary>
    /// Коэффициент умножения.
    /// </summary>
    private readonly int multiplier;

    /// <summary>
    /// Коэффициент сдвига.
    /// </summary>
    private readonly int shift;

    /// <summary>
    /// Создает новый экземпляр класса фильтра.
    /// </summary>
    /// <param name="width">Ширина фильтра.</param>
    /// <param name="height">Высота фильтра.</param>
    /// <param name="factor">Коэффициент умножения.</param>
    /// <param name="shiftValue">Коэффициент сдвига.</param>
    public RectangularBlurFilter(int width, int height, int factor, int shiftValue)
        : base(new Aspose.PSD.ImageFilters.FilterOptions.BigRectangularFilterOptions())
    {
        this.kernelWidth = width;
        this.kernelHeight = height;
        this.multiplier = factor;
        this.shift = shiftValue;
    }

    /// <summary>
    /// The steps must run in order: the per-column and per-row sums, then the sum of the first
    /// window, then the sliding output that updates both.
    /// </summary>
    protected override void ApplyPixels(IList<int> source, IList<int> destination)
    {
        Rectangle bounds = this.GetBounds();
        Size window;
        int[] initialSum;
        ScanlineProcessor horizontal;
        VerticalWindow vertical;
        window = CollectSums(source, bounds, out horizontal, out vertical);
        initialSum = CollectInitialSum(source, bounds, window);
        ComposeOutput(destination, source, bounds, horizontal, vertical, initialSum);
    }

    /// <summary>
    /// Производит сбор сумм элементов входящего потока по столбцам и строкам.
    /// </summary>
    /// <param name="pixels">Входящий поток.</param>
    /// <param name="area">Область действия.</param>
    /// <param name="horizontal">Хранилище по горизонтали.</param>
    /// <param name="vertical">Хранилище по вертикали.</param>
    /// <returns>Размер окна фильтра.</returns>
    private Size CollectSums(IList<int> pixels, Rectangle area, out ScanlineProcessor horizontal, out VerticalWindow vertical)
    {
        // Each column and row has four slots, in the order A, R, G, B.
        var columnSums = new int[area.Width << 2];
        var rowSums = new int[area.Height << 2];
        // The window is clamped to the area, so a kernel larger than the image sums the whole
        // image.
        int windowHeight = this.kernelHeight < area.Height ? this.kernelHeight : area.Height;
        int windowWidth = this.kernelWidth < area.Width ? this.kernelWidth : area.Width;
        int stride = area.Width;
        int y;
        // Column sums cover the first windowHeight rows across the full width; row sums cover only
        // the first windowWidth columns.
        for (y = 0; y < windowHeight; y++)
        {
            int rowStart = y * stride;
            int x;
            for (x = 0; x < stride; x++)
            {
                int color = pixels[x + rowStart];
                int pos = x << 2;
                columnSums[pos++] += ((byte)(color >> 24)); //A += (byte) (Color >> 24);
                columnSums[pos++] += ((byte)(color >> 16)); //R += (byte) (Color >> 16);
                columnSums[pos++] += ((byte)(color >> 8)); //G += (byte) (Color >> 8);
                columnSums[pos] += ((byte)color); //B += (byte) Color;
                if (x < windowWidth)
                {
                    pos = y << 2; // 4 * y
                    rowSums[pos++] += ((byte)(color >> 24)); //A += (byte) (Color >> 24);
                    rowSums[pos++] += ((byte)(color >> 16)); //R += (byte) (Color >> 16);
                    rowSums[pos++] += ((byte)(color >> 8)); //G += (byte) (Color >> 8);
                    rowSums[pos] += ((byte)color); //B += (byte) Color;
                }
            }
        }

        int height = area.Height;
        // The remaining rows contribute only to the row sums, which the vertical window uses as it
        // slides down.
        for (y = windowHeight; y < height; y++)
        {
            int offset = y * stride;
            int column;
            for (column = 0; column < windowWidth; column++)
            {
                int value = pixels[column + offset];
                int index = y << 2;
                rowSums[index++] += ((byte)(value >> 24)); //A += (byte) (Color >> 24);
                rowSums[index++] += ((byte)(value >> 16)); //R += (byte) (Color >> 16);
                rowSums[index++] += ((byte)(value >> 8)); //G += (byte) (Color >> 8);
                rowSums[index] += ((byte)value); //B += (byte) Color;
            }
        }

        horizontal = new ScanlineProcessor(columnSums, area, pixels, this.kernelHeight);
        vertical = new VerticalWindow(rowSums);
        return new Size(windowWidth, windowHeight);
    }

    /// <summary>
    /// Производит сбор суммы элементов начального окна фильтра.
    /// </summary>
    /// <param name="pixels">Входящий поток.</param>
    /// <param name="area">Область действия.</param>
    /// <param name="window">Размер окна фильтра.</param>
    /// <returns>Сумма по каналам для начального окна.</returns>
    private int[] CollectInitialSum(IList<int> pixels, Rectangle area, Size window)
    {
        int pos;
        var sum = new int[4];
        int y, x, color;
        int stride = area.Width;
        for (y = 0; y < window.Height; y++)
        {
            int rowStart = y * stride;
            for (x = 0; x < window.Width; x++)
            {
                color = pixels[x + rowStart];
                pos = 0;
                sum[pos++] += ((byte)(color >> 24)); //A += (byte) (Color >> 24);
                sum[pos++] += ((byte)(color >> 16)); //R += (byte) (Color >> 16);
                sum[pos++] += ((byte)(color >> 8)); //G += (byte) (Color >> 8);
                sum[pos] += ((byte)color); //B += (byte) Color;
            }
        }

        return sum;
    }

    /// <summary>
    /// Производит сборку выходящего потока из множества данных фильтра.
    /// </summary>
    /// <param name="destination">Выходящий поток.</param>
    /// <param name="source">Входящий поток.</param>
    /// <param name="area">Область действия.</param>
    /// <param name="horizontal">Хранилище по горизонтали.</param>
    /// <param name="vertical">Хранилище по вертикали.</param>
    /// <param name="initialSum">Сумма по каналам для начального окна.</param>
    private void ComposeOutput(IList<int> destination, IList<int> source, Rectangle area, ScanlineProcessor horizontal, VerticalWindow vertical, int[] initialSum)
    {
        int x, y;
        var sum = new int[4];
        int width;
        int height = area.Height;
        width = area.Width;
        for (y = 0; y < height; y++)
        {
            // The window moves only while it fits inside the area. Near the bottom and right edges
            // the sum stays as it was, so edge pixels reuse the last full window.
            if (y > 0 && y + this.kernelHeight < height - 1)
            {
                vertical.tvn(y - 1, y - 1 + this.kernelHeight, ref initialSum);
            }
            int rowStart = y * width;
            // Each row starts from a copy of the vertical sum, so the horizontal updates never
            // change initialSum.
            System.Array.Copy(initialSum, 0, sum, 0, initialSum.Length);
            for (x = 0; x < width; x++)
            {
                if (x > 0 && x + this.kernelWidth < width - 1)
                {
                    //  по горизонтали
                    horizontal.AccumulateDifference(x - 1, x - 1 + this.kernelWidth, ref sum);
                }

                if (this.shift > 0)
                {
                    // The channel average is taken as (sum * multiplier) >> shift; for a 3x3
                    // kernel, 9 * 255 * 7282 >> 16 gives about 255. Results above 255 are not
                    // clamped and spill into the next channel.
                    int alpha = (sum[0] * this.multiplier) >> this.shift;
                    int red = (sum[1] * this.multiplier) >> this.shift;
                    int green = (sum[2] * this.multiplier) >> this.shift;
                    int blue = (sum[3] * this.multiplier) >> this.shift;
                    destination[x + rowStart] = (alpha << 24) | (red << 16) | (green << 8) | blue; //A * 0x1000000 + R * 0x10000 + G * 0x100 + B;
                }
                else
                {
                    // A shift of zero or less copies the source pixel unchanged.
                    destination[x + rowStart] = source[x + y * width];
                }
            }

            // The horizontal store moves to the next scanline so that its column sums match the
            // new row.
            horizontal.AdvanceRow();
        }
    }
}
