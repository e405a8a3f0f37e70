/// <summary>
/// Класс битового потока данных.
/// </summary>
internal sealed class BitWriter4
{
    /// <summary>
    /// Маска текущего бита в формируемом байте.
    /// </summary>
    private int bitMask;

    /// <summary>
    /// Позиция записи байтов.
    /// </summary>
    private int position;

    /// <summary>
    /// Байт, в который входит сумма значений битов.
    /// </summary>
    private int currentByte;

    /// <summary>
    /// Хранилище битового потока.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Создает новый экземпляр класса <see cref="BitWriter4"/>.
    /// </summary>
    /// <param name="target">Хранилище битового потока.</param>
    public BitWriter4(byte[] target)
    {
        buffer = target;
        Reset();
    }

    /// <summary>
    /// Добавляет текущий бит в формируемый байт.
    /// </summary>
    public void Accumulate()
    {
        // The current bit is added by plain addition, so calling this twice for one bit carries
        // into the next bit.
        this.currentByte += ((byte) this.bitMask);
    }

    /// <summary>
    /// Смещает позицию записываемого бита вправо; после последнего бита записывает байт и переходит к следующему.
    /// </summary>
    public void ShiftBit()
    {
        // Bits are written from the most significant one (mask 128) down to 1; after bit 1 the
        // byte is stored and the writer moves on.
        if (this.IsLastBit())
        {
            this.WriteByte();
            this.SetPosition(GetPosition() + 1);
        }
        else
        {
            this.bitMask >>= 1;
        }
    }

    /// <summary>
    /// Записывает оставашиеся значения в байты.
    /// </summary>
    public void Flush()
    {
        // A partial byte is written only if some bit has advanced and the position is inside the
        // buffer; a byte still at mask 128 is not written.
        if ((this.bitMask != 128) && (this.position < this.buffer.Length))
        {
            this.WriteByte();
        }
    }

    #region private

    /// <summary>
    /// Устанавливает значения позиции записываемого бита в начальное значение и игнорирует сохраненные значения,
    /// поступившие для записи.
    /// </summary>
    private void Reset()
    {
        this.bitMask = 128;
        this.currentByte = 0;
    }

    /// <summary>
    /// Записывает сформированный байт в хранилище.
    /// </summary>
    private void WriteByte()
    {
        this.buffer[this.GetPosition()] = (byte) this.currentByte;
    }

    /// <summary>
    /// Возвращает позицию записи байтов.
    /// </summary>
    /// <returns>Позиция записи байтов.</returns>
    public int GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// Устанавливает позицию записи байтов.
    /// </summary>
    /// <param name="value">Позиция записи байтов.</param>
    public void SetPosition(int value)
    {
        // Changing position first flushes any partial byte at the old position and then starts a
        // fresh byte.
        this.Flush();
        this.Reset();
        this.position = value;
    }

    /// <summary>
    /// Возвращает флаг, показывающий, достигла ли маска бита единицы.
    /// </summary>
    /// <returns>True - маска достигла единицы.</returns>
    private bool IsLastBit()
    {
        return this.bitMask == 1;
    }

    #endregion
}
