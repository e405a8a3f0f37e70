internal class ComponentSettings : TypeMetadata
{
    /// <summary>
    /// Основные метаданные.
    /// </summary>
    private TypeMetadata primary;
    /// <summary>
    /// Метаданные, заданные только для запечатанного типа.
    /// </summary>
    private TypeMetadata secondary;
    /// <summary>
    /// Возвращает основные метаданные.
    /// </summary>
    internal TypeMetadata GetPrimary()
    {
        return this.primary;
    }
    /// <summary>
    /// Устанавливает основные метаданные.
    /// </summary>
    /// <param name="value">Основные метаданные.</param>
    internal void SetPrimary(TypeMetadata value)
    {
        // Setting the primary metadata always recomputes the secondary, so the two never drift
        // apart.
        this.primary = value;
        if (this.primary != null)
        {
            // вторичные метаданные задаются только для запечатанного исходного типа
            this.secondary = TypeReflectionExtensions.IsSealedType(this.primary.GetOriginalType()) ? this.primary : null;
        }
        else
        {
            this.secondary = null;
        }
    }
    /// <summary>
    /// Возвращает вторичные метаданные.
    /// </summary>
    /// <returns>Вторичные метаданные.</returns>
    internal TypeMetadata GetSecondary()
    {
        return secondary;
    }
    #region ---- Дополнительные данные ----
    /// <summary>
    /// Конвертер.
    /// </summary>
    private JsonConverterBase options;
    /// <summary>
    /// Логический флаг.
    /// </summary>
    private System.Nullable<bool> flag;
    /// <summary>
    /// Направление.
    /// </summary>
    private System.Nullable<Direction> mode;
    /// <summary>
    /// Вид разметки.
    /// </summary>
    private System.Nullable<LayoutKind> layout;
    /// <summary>
    /// Возвращает конвертер.
    /// </summary>
    /// <returns>Конвертер.</returns>
    public JsonConverterBase GetOptions()
    {
        return options;
    }
    /// <summary>
    /// Устанавливает конвертер.
    /// </summary>
    /// <param name="value">Конвертер.</param>
    public void SetOptions(JsonConverterBase value)
    {
        this.options = value;
    }
    /// <summary>
    /// Возвращает логический флаг.
    /// </summary>
    /// <returns>Логический флаг.</returns>
    public System.Nullable<bool> GetFlag()
    {
        return this.flag;
    }
    /// <summary>
    /// Устанавливает логический флаг.
    /// </summary>
    /// <param name="value">Логический флаг.</param>
    public void SetFlag(System.Nullable<bool> value)
    {
        this.flag = value;
    }
    /// <summary>
    /// Возвращает направление.
    /// </summary>
    /// <returns>Направление.</returns>
    public System.Nullable<Direction> GetMode()
    {
        return this.mode;
    }
    /// <summary>
    /// Устанавливает направление.
    /// </summary>
    /// <param name="value">Направление.</param>
    public void SetFlag(System.Nullable<Direction> value)
    {
        this.mode = value;
    }
    /// <summary>
    /// Возвращает вид разметки.
    /// </summary>
    /// <returns>Вид разметки.</returns>
    public System.Nullable<LayoutKind> GetLayout()
    {
        return this.layout;
    }
    /// <summary>
    /// Устанавливает вид разметки.
    /// </summary>
    /// <param name="value">Вид разметки.</param>
    public void SetFlag(System.Nullable<LayoutKind> value)
    {
        this.layout = value;
    }
    #endregion
}
