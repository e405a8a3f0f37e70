/// <summary>
/// Класс вспомогательных функций.
/// </summary>
internal sealed class StringHelper
{
    /// <summary>
    /// Выполняет проверку вхождения дочерней строки в родительсую в рамках заданного параметра чувствительности к регистру.
    /// </summary>
    /// <param name="source">Родительская строка.</param>
    /// <param name="value">Дочерняя строка.</param>
    /// <param name="ignoreCase">True - если необходимо игнорировать регистр символов вхождения дочерней строки в родительскиую.</param>
    /// <returns>True если дочерняя строка входит в родительскую..</returns>
    internal static bool ContainsText(string source, string value, bool ignoreCase)
    {
        if (ignoreCase)
            return source.ToUpper().Contains(value.ToUpper());
        return source.Contains(value);
    }

    /// <summary>
    /// Выполняет проверку того, что переданная строка не нулевая и не пустая.
    /// </summary>
    /// <param name="value">Рассматриваемая строка.</param>
    /// <returns>True - если переданная строка не нулевая и не пустая.</returns>
    internal static bool HasValue(string value)
    {
        return !string.IsNullOrEmpty(value);
    }
}
