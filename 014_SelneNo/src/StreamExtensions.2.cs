using System.IO;

// Методы для работы со стримами
internal static class StreamExtensions
{
    // Возвращает признак, является ли текущая позиция концом потока
    public static bool IsAtEnd(Stream stream)
    {
        // Uses >= so a position seeked past the end also counts as the end.
        return stream.Position >= stream.Length;
    }

    // Возвращает количество байт, доступное для чтения
    public static long GetRemainingLength(Stream stream)
    {
        // Negative when the position lies beyond the end.
        return stream.Length - stream.Position;
    }

    // Задаёт позицию для потока к указанной позиции, если она превышает текущую
    public static void SeekForward(Stream stream, long limit)
    {
        // The position is only ever moved forward; a limit at or behind the current position
        // leaves it unchanged.
        if (stream.Position < limit)
            stream.Position = limit;
    }
}
