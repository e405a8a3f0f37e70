/// <summary>
/// Decides what happens when TIFF strip data is bad. Depending on the recovery mode from the load
/// options, it either moves a shared cursor onward while passing the background color, or throws.
/// Subclasses reach the cursor through GetCursor and use the strip reader directly. Advance sets
/// the current strip on the reader, and that strip appears in the error message.
/// </summary>
internal abstract class DataRecoveryHandler {
    
    protected readonly TiffStripReader stripReader;
    
    private readonly Aspose.PSD.DataRecoveryMode recoveryMode;
    
    private readonly int backgroundColor;
    
    private IRangeSetter cursor;
    
    protected DataRecoveryHandler(TiffStripReader reader, IRangeSetter cursor, Aspose.PSD.LoadOptions loadOptions) {
        this.stripReader = reader;
        this.cursor = cursor;
        // Without load options, the mode and the background color keep their default values.
        if (loadOptions != null) {
            this.recoveryMode = loadOptions.DataRecoveryMode;
            this.backgroundColor = loadOptions.DataBackgroundColor.ToArgb();
        }
    }
    
    protected IRangeSetter GetCursor() {
        return this.cursor;
    }
    
    public virtual void SetCursor(IRangeSetter newCursor) {
        this.cursor = newCursor;
    }
    
    public void Advance(int strip) {
        this.stripReader.SetStrip(strip);
    }
    
    protected void Recover(string message) {
        this.RecoverWithMode(this.recoveryMode, message);
    }
    
    protected void RecoverWithMode(Aspose.PSD.DataRecoveryMode mode, string message) {
        Aspose.PSD.DataRecoveryMode selectedMode = mode;
        switch (selectedMode) {
            case Aspose.PSD.DataRecoveryMode.MaximalRecover: {
                // Calls SetRange with the cursor's value plus one and the background color.
                this.GetCursor().SetRange(this.GetCursor().GetValue() + 1, this.backgroundColor);
                return;
            }
            case Aspose.PSD.DataRecoveryMode.ConsistentRecover: {
                // Calls SetRange with the offset the strip reader returns for the cursor's value,
                // then the background color.
                int nextOffset = this.stripReader.GetNextStripOffset(this.GetCursor().GetValue());
                this.GetCursor().SetRange(nextOffset, this.backgroundColor);
                return;
            }
            case Aspose.PSD.DataRecoveryMode.None: {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(
                    string.Concat(new object[] {
                        StringTable.DecodeString(2109495460), 
                        this.stripReader.GetCurrentStrip(), 
                        StringTable.DecodeString(2109495491), 
                        message
                    }));
            }
            // Any other mode value throws ArgumentException.
            default: {
                throw new System.ArgumentException(StringTable.DecodeString(2109495537));
            }

        }
    }
}
