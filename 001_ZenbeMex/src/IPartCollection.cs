/// <summary>
/// Adds and removes Paragraph4 items per EntryInput, processes and resets, and looks up
/// header-footer types. The Try method, like any out parameter method, must assign its type even
/// when it returns false.
/// </summary>
internal interface IPartCollection
{
    void AddItems(EntryInput input, System.Collections.Generic.IEnumerable<Paragraph4> items);

    void RemoveItems(EntryInput input, System.Collections.Generic.IEnumerable<Paragraph4> items);

    void Process();

    void Reset();

    bool TryGetHeaderFooter(int index, FrameSet frames, out ZenbeMex.HeaderFooterType type);

    bool HasHeaderFooter(FrameSet frames);
}
