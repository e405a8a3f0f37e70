using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Multithreading;

/// <summary>
/// Класс для загрузки частичных сырых данных.
/// </summary>
internal sealed partial class RawDataPartialLoader : DisposableObject, IPartialRawDataLoader, IValueHolder
{
    /// <summary>
    /// Флаг - true - данные декодируются целиком после накопления, false - построчно.
    /// </summary>
    private readonly bool decodeWhole;

    /// <summary>
    /// Объект, определяющий каким образом будут загружаться сырые данные.
    /// </summary>
    private readonly PngEncoderSettings settings;

    /// <summary>
    /// Приемник декодированных данных.
    /// </summary>
    private readonly CompressingRawWriter writer;

    /// <summary>
    /// Вид блока.
    /// </summary>
    private readonly BlockKind blockKind;

    /// <summary>
    /// Буфер накопленных сырых данных.
    /// </summary>
    private TiledBuffer<byte> buffer;

    /// <summary>
    /// Область изображения.
    /// </summary>
    private Rectangle imageArea;

    /// <summary>
    /// Количество обработанных байтов.
    /// </summary>
    private long processedBytes;

    /// <summary>
    /// Создает новый экземпляр класса <see cref="RawDataPartialLoader"/>.
    /// </summary>
    /// <param name="stream">Поток.</param>
    /// <param name="options">Объект, определяющий каким образом будут загружаться сырые данные.</param>
    /// <param name="wholeDecoding">Флаг - true - данные декодируются целиком после накопления, false - построчно.</param>
    /// <param name="kind">Вид блока.</param>
    public RawDataPartialLoader(Stream stream, PngEncoderSettings options, bool wholeDecoding, BlockKind kind)
    {
        settings = options;
        decodeWhole = wholeDecoding;
        blockKind = kind;
        // The width and height are taken from the GammaValue and TransparencyValue settings.
        this.imageArea = new Rectangle(default(Point), new Size((int)settings.GammaValue(), (int)settings.TransparencyValue()));
        writer = new CompressingRawWriter(stream, options.CompressionLevel());
    }

    /// <summary>
    /// Производит обработку загружаемых данных.
    /// </summary>
    /// <param name="region">Область, которая загружается из потока.</param>
    /// <param name="data">Данные, которые будут обработаны.</param>
    /// <param name="start">Начало области загрузки из потока.</param>
    /// <param name="end">Конец области загрузки из потока.</param>
    /// <param name="loadOptions">Параметр для выполнения операции загрузки.</param>
    public void Process(Rectangle region, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        Process(region, data, start, end);
    }

    /// <summary>
    /// Закрывает потоки приемника данных.
    /// </summary>
    public void FlushDecoder()
    {
        this.writer.CloseStreams();
    }

    /// <summary>
    /// Возвращает сохраненное состояние объекта.
    /// </summary>
    /// <returns>Сохраненное состояние.</returns>
    public object GetValue()
    {
        var state = new RawDataPartialLoader.SavedState();
        state.aafv(this.processedBytes);
        state.aafv(writer.GetValue());
        return state;
    }

    /// <summary>
    /// Восстанавливает состояние объекта.
    /// </summary>
    /// <param name="value">Сохраненное состояние.</param>
    public void SetValue(object value)
    {
        if (value is RawDataPartialLoader.SavedState)
        {
            var state = (RawDataPartialLoader.SavedState) value;
            this.processedBytes = state.aafv();
            writer.SetValue(state.asts());
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (buffer != null)
        {
            buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Производит накопление сырых данных и их декодирование.
    /// </summary>
    /// <param name="region">Область, которая загружается из потока.</param>
    /// <param name="bytesPerPixel">Количество байтов на пиксель.</param>
    /// <param name="data">Данные, которые будут обработаны.</param>
    /// <param name="stride">Длина строки в байтах.</param>
    /// <param name="totalBytes">Общее количество байтов изображения.</param>
    private void ProcessRows(Rectangle region, int bytesPerPixel, byte[] data, int stride, long totalBytes)
    {
        long processed;
        int row, pass;
        int width = this.imageArea.Width;
        byte interlace;
        int rowLength;
        long sourceOffset, targetOffset;
        byte[] rowBuffer;
        int height = this.imageArea.Height;
        interlace = settings.Progressive();
        rowLength = region.Width * bytesPerPixel;
        processed = this.processedBytes;
        sourceOffset = 0L;
        // The target is the byte offset of the region's top-left corner within the full-image
        // buffer.
        targetOffset = (((long)region.X) * bytesPerPixel) + (((long)region.Y) * stride);
        // Rows are decoded one at a time only when the region reaches the end of the row in bytes.
        bool coversRow = ((region.X + region.Width) * bytesPerPixel) >= stride;
        rowBuffer = null;
        // The single-row buffer is needed only for non-interlaced, row-by-row decoding.
        if (coversRow && (interlace == 0) && !this.decodeWhole)
        {
            rowBuffer = new byte[stride];
        }

        InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        for (row = region.Y; row < region.Bottom; row++)
        {
            if ((monitor != null) && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }

            // Each region row is copied into the shared buffer at its image position before any
            // decoding.
            ArrayHelper2.wkf(data, sourceOffset, this.buffer, targetOffset, rowLength);
            targetOffset += stride;
            processed += rowLength;
            if (interlace == 0)
            {
                if (this.decodeWhole)
                {
                    // Whole decoding waits until the byte count exactly equals the total, so an
                    // overlap or a gap means it never fires.
                    if (processed == totalBytes)
                    {
                        this.DecodeBufferedRows(width, height, stride);
                    }
                }
                else
                {
                    if (coversRow)
                    {
                        ArrayHelper2.wkf(this.buffer, (long)row * stride, rowBuffer, 0L, stride);
                        this.DecodeRows(width, 1, rowBuffer);
                    }
                }
            }
            else
            {
                // Interlaced data can only be decoded after the whole image has arrived, because
                // each pass spans every row. It is then decoded in seven passes in order.
                if (interlace == 1)
                {
                    if (processed == totalBytes)
                    {
                        for (pass = 0; pass < 7; pass++)
                        {
                            this.DecodeInterlacedPass(pass, bytesPerPixel, width, height, stride);
                        }
                    }
                }
            }

            sourceOffset += rowLength;
        }

        // The byte count is kept between calls, because the image arrives as several regions.
        this.processedBytes = processed;
    }

    /// <summary>
    /// Производит построчное декодирование накопленных данных.
    /// </summary>
    /// <param name="width">Ширина изображения.</param>
    /// <param name="height">Высота изображения.</param>
    /// <param name="stride">Длина строки в байтах.</param>
    private void DecodeBufferedRows(int width, int height, int stride)
    {
        InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        var rowBuffer = new byte[stride];
        for (int row = 0; row < height; row++)
        {
            if ((monitor != null) && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }

            ArrayHelper2.wkf(this.buffer, (long)row * stride, rowBuffer, 0L, stride);
            this.DecodeRows(width, 1, rowBuffer);
        }
    }

    /// <summary>
    /// Производит декодирование одного прохода чересстрочных данных.
    /// </summary>
    /// <param name="pass">Номер прохода.</param>
    /// <param name="bytesPerPixel">Количество байтов на пиксель.</param>
    /// <param name="width">Ширина изображения.</param>
    /// <param name="height">Высота изображения.</param>
    /// <param name="stride">Длина строки в байтах.</param>
    private void DecodeInterlacedPass(int pass, int bytesPerPixel, int width, int height, int stride)
    {
        byte[] row;
        int y;
        PngFilteringLoader filter;
        int sourcePos, targetPos, x;
        byte[] converted;
        InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int columnStep, columnStart;
        Rectangle rowArea;
        // The pass dimensions, steps and starting offsets come from BitRowMath for each of the
        // seven passes.
        int passWidth = BitRowMath.ComputeScaledStep(width, pass);
        int passHeight = BitRowMath.ComputeEvenScaledStep(height, pass);
        int rowStep = BitRowMath.GetBlockSize(pass);
        columnStep = BitRowMath.GetBitMask(pass);
        int rowStart = BitRowMath.GetInversePhaseOffset(pass);
        columnStart = BitRowMath.GetPhaseOffset(pass);
        int sourceStep = bytesPerPixel * columnStep;
        int sourceStart = bytesPerPixel * columnStart;
        // Each pass gets its own filter, sized to that pass's row width and row count.
        filter = new PngFilteringLoader(writer, settings.ComputeRowSize(passWidth), passHeight, settings.BytesPerPixel(), settings.FilterType());
        var indexedLoader = new PartialIndexedRawLoader(settings, filter);
        // The row buffer is the full stride long, so it can hold the pass pixels, which never take
        // more bytes than a full row.
        row = new byte[stride];
        for (y = rowStart; y < height; y += rowStep)
        {
            if ((monitor != null) && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }

            sourcePos = sourceStart;
            targetPos = 0;
            for (x = columnStart; x < width; x += columnStep)
            {
                ArrayHelper2.wkf(this.buffer, ((long)y * stride) + sourcePos, row, targetPos, bytesPerPixel);
                sourcePos += sourceStep;
                targetPos += bytesPerPixel;
            }

            rowArea = new Rectangle(0, y, passWidth, 1);
            // Bit depths below 8 go through the indexed loader before filtering.
            if (settings.BitDepth() < 8)
            {
                converted = indexedLoader.ConvertPixels(rowArea, row);
                converted = filter.FilterRow(converted, 0);
                writer.Process(rowArea, converted, rowArea.Location, new Point(rowArea.Right, rowArea.Bottom));
            }
            else
            {
                // The filtered row replaces the buffer for the following rows of this pass.
                row = filter.FilterRow(row, 0);
                writer.Process(rowArea, row, rowArea.Location, new Point(rowArea.Right, rowArea.Bottom));
            }
        }
    }

    /// <summary>
    /// Производит декодирование строк данных.
    /// </summary>
    /// <param name="width">Ширина области.</param>
    /// <param name="height">Высота области.</param>
    /// <param name="data">Данные, которые будут обработаны.</param>
    private void DecodeRows(int width, int height, byte[] data)
    {
        // A new filter is created on every call, so each call is filtered on its own.
        var filter = new PngFilteringLoader(writer, settings.ComputeRowSize(width), height, settings.BytesPerPixel(), settings.FilterType());
        if (settings.BitDepth() < 8)
        {
            var indexedLoader = new PartialIndexedRawLoader(settings, filter);
            indexedLoader.Process(new Rectangle(default(Point), new Size(width, height)), data, default(Point), new Point(width, height));
        }
        else
        {
            filter.Process(new Rectangle(default(Point), new Size(width, height)), data, default(Point), new Point(width, height));
        }
    }

    /// <summary>
    /// Сохраненное состояние загрузчика.
    /// </summary>
    private sealed partial class SavedState
    {
        /// <summary>
        /// Количество обработанных байтов.
        /// </summary>
        private long processedBytes;

        /// <summary>
        /// Состояние приемника данных.
        /// </summary>
        private object writerState;
    }
}
