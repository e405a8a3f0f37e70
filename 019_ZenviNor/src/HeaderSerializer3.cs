/// <summary>
/// Reads and writes view settings.
/// </summary>
internal sealed class HeaderSerializer3
{
    /// <summary>
    /// Reads the view settings.
    /// </summary>
    /// <param name="byteReader">The byteReader.</param>
    /// <returns></returns>
    public static ViewSettings2 ReadHeader(System.IO.BinaryReader byteReader)
    {
        // Fields are read in a fixed order: mode, level, priority and offset as 32-bit ints, then
        // the bounds rectangle.
        ViewSettings2 settings = new ViewSettings2();
        settings.SetMode(byteReader.ReadInt32());
        settings.SetLevel(byteReader.ReadInt32());
        settings.SetPriority(byteReader.ReadInt32());
        settings.SetOffset(byteReader.ReadInt32());
        settings.SetBounds(RectangleIO.ReadRect(byteReader));
        return settings;
    }

    /// <summary>
    /// Writes the specified view settings.
    /// </summary>
    /// <param name="fileWriter">The file writer.</param>
    /// <param name="window">The view settings.</param>
    public static void WriteHeader(System.IO.BinaryWriter fileWriter, ViewSettings2 window)
    {
        // The write order must match ReadHeader exactly, or the fields will be read back into the
        // wrong places.
        fileWriter.Write(window.GetMode());
        fileWriter.Write(window.GetLevel());
        fileWriter.Write(window.GetPriority());
        fileWriter.Write(window.GetOffset());
        RectangleIO.WriteRect(fileWriter, window.GetBounds());
    }
}
