/// <summary>
/// Holds integer sizes and offsets plus four long key parts as public static fields. They are not
/// const or readonly, so any code can reassign them, and every later reader in the process then
/// sees the new value. Every size except RecordSize (28) is a multiple of 8. The offsets rise from
/// 0 to 64 in steps of 8 but skip 40. Some values repeat, for example WindowSize and PageSize (64)
/// and HeaderSize and EntrySize (24).
/// </summary>
internal static class FormatOffsets
{
    public static int BlockSize = 128;
    public static int FrameSize = 1152;
    public static int BufferSize = 1024;
    public static int TrailerSize = 984;
    public static int HeaderSize = 24;
    public static int RecordSize = 28;
    public static int FieldSize = 32;
    public static int ChunkSize = 272;
    public static int EntrySize = 24;
    public static int IndexSize = 40;
    public static int SlotSize = 48;
    public static int CellSize = 56;
    public static int PageSize = 64;
    public static int TileSize = 72;
    public static int StripSize = 80;
    public static int RowSize = 88;
    public static int GroupSize = 96;
    public static int BankSize = 104;
    public static int SectionSize = 160;
    public static int LabelSize = 176;
    public static int NameSize = 184;
    public static int KeySize = 192;
    public static int ValueSize = 200;
    public static int FooterSize = 216;
    public static int WindowSize = 64;
    public static int ViewSize = 56;
    public static int BaseOffset = 0;
    public static int StepOffset = 8;
    public static int LeftOffset = 16;
    public static int RightOffset = 24;
    public static int TopOffset = 32;
    public static int BottomOffset = 48;
    public static int CenterOffset = 56;
    public static int EndOffset = 64;
    public static long KeyPart1 = 1062470751;
    public static long KeyPart2 = 850920409;
    public static long KeyPart3 = 1733035433;
    public static long KeyPart4 = 1064174672;
}
