/// <summary>
/// Mutable state for one parse over a source ElementNode3. It holds the current Worklist, a depth
/// counter, locked and finished flags, and a ParseMode. Aborted is sticky, because SetMode ignores
/// every change once the mode is Aborted.
/// </summary>
internal sealed class ParseState4 {
    private Worklist current;
    private ElementNode3 source;
    private int depth;
    private bool locked;
    private bool finished;
    private ParseMode mode;
    /// <summary>
    /// Starts with no current worklist, depth 0, not finished and Normal mode. The locked flag
    /// keeps its default of false.
    /// </summary>
    public ParseState4(ElementNode3 source) {
        current = null;
        this.source = source;
        depth = 0;
        finished = false;
        mode = ParseMode.Normal;
    }
    public ElementNode3 GetSource() {
        return source;
    }
    public void SetSource(ElementNode3 value) {
        source = value;
    }
    public Worklist GetCurrent() {
        return current;
    }
    public void SetCurrent(Worklist value) {
        current = value;
    }
    public ParseMode GetMode() {
        return mode;
    }
    public void SetMode(ParseMode value) {
        // This guard keeps an aborted parse aborted: for example, SetMode(Normal) after an abort
        // leaves the mode Aborted.
        if (mode == ParseMode.Aborted) {
            return;
        }
        mode = value;
    }
    public void IncrementDepth() {
        depth++;
    }
    public void ResetDepth() {
        depth = 0;
    }
    public void MarkFinished() {
        finished = true;
    }
    public bool IsLocked() {
        return locked;
    }
    public void Lock() {
        locked = true;
    }
    public void Unlock() {
        locked = false;
    }
}
