/// <summary>
/// Plain holder for one BoxType and one ByteBlockHandler value, each read and replaced through its
/// own getter and setter with no checks.
/// </summary>
internal sealed class LayerPair {
    
    private BoxType primary;
    
    private ByteBlockHandler secondary;
    
    public LayerPair() {
    }
    
    public BoxType GetPrimary() {
        return primary;
    }
    
    public void SetPrimary(BoxType value) {
        primary = value;
    }
    
    public ByteBlockHandler GetSecondary() {
        return this.secondary;
    }
    
    public void SetSecondary(ByteBlockHandler value) {
        secondary = value;
    }
}
