/// <summary>
/// Writes the character for an accepted code to a stream through a handler looked up by its
/// one-character string. TryWriteSection checks the code and wraps failures, WriteCharacter asks
/// CreateHandler for a handler and runs it with Execute, and a character without a handler is
/// recorded in the shared UnknownNames collection. Register pairs each marker key with its type in
/// baoo.
/// </summary>
internal sealed class CharacterWriter : PluginLoaderBase {
    public CharacterWriter() {
        Initialize();
    }

    public CharacterWriter(FileExportJob job) : base(job) {
        Initialize();
    }

    private void Initialize() {
    }

    public override bool TryWriteSection(int code, System.IO.Stream stream) {
        // Only codes up to 15 and the space code 32 pass; this check sits before the try, so its
        // ArgumentException reaches the caller unwrapped.
        if (code > 15 && code != 32) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922793974));
        }

        try {
            WriteCharacter(code, stream);
        } catch (System.Exception ex) {
            throw new System.SystemException(ResourceStrings2.GetString(-922796232), ex);
        }

        return true;
    }

    private void WriteCharacter(int code, System.IO.Stream stream) {
        char character = (char)code;
        string text = character.ToString();
        IBinaryRecord handler = CreateHandler(text);
        if (handler != null) {
            Execute(handler, text, stream);
            return;
        }

        // UnknownNames belongs to PluginLoaderBase rather than this instance, so additions take
        // the shared syncRoot lock.
        lock (PluginLoaderBase.syncRoot) {
            PluginLoaderBase.UnknownNames.Add(new string(new char[] { (char)code }));
        }
    }

    internal override void Register() {
        baoo.Add(pws.degs, typeof(pws));
        baoo.Add(TabSeparator.Separator, typeof(TabSeparator));
        baoo.Add(NewlineToken.daoo, typeof(NewlineToken));
        baoo.Add(VerticalTabSentinel.VerticalTab, typeof(VerticalTabSentinel));
        baoo.Add(FormFeedMarker.FormFeed, typeof(FormFeedMarker));
        baoo.Add(CarriageReturnText.CarriageReturn, typeof(CarriageReturnText));
        baoo.Add(ShiftOutMarker.ShiftOut, typeof(ShiftOutMarker));
        baoo.Add(ShiftInTerminator.ShiftInText, typeof(ShiftInTerminator));
        baoo.Add(SpaceToken.cqwe, typeof(SpaceToken));
    }
}
