/// <summary>Palette of white, cyan and magenta colors.</summary>

internal sealed class RasterPalette : ColorTableBase
{
    
    /// <summary>The white, cyan and magenta colors.</summary>
    private Color5[] colors;
    
    /// <summary>The parameters count.</summary>
    private readonly int parameterCount = 2;
    
    /// <summary>Initializes a new instance of the <see cref="RasterPalette" /> class.</summary>
    public RasterPalette() : 
            base()
    {
        // The three default colours are in place as soon as the object exists, so GetColors never
        // returns null unless SetColors is given null.
        this.Init();
    }
    
    /// <summary>Inits the instance.</summary>
    
    private void Init()
    {
        this.colors = new Color5[] {
                    new Color5(255, 255, 255),
                    new Color5(0, 255, 255),
                    new Color5(255, 0, 255)};
    }
    
    /// <summary>Gets the value.</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override Color5[] GetColors()
    {
        // This returns the live array rather than a copy, so changes made by the caller show up in
        // this palette.
        return this.colors;
    }
    
    /// <summary>Sets the value.</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override void SetColors(Color5[] value)
    {
        this.colors = value;
    }
    
    /// <summary>Gets the parameters count.</summary>
    public override int GetColorCount()
    {
        // This returns the fixed count of 2, not the length of the colour array, which holds three
        // entries by default.
        return this.parameterCount;
    }
    
    /// <summary>Clones this instance.</summary>
    
    public override object GetData()
    {
        // The clone starts with the default colours, and CopyColorsTo then overwrites them with
        // this palette's colours.
        ColorTableBase copy = new RasterPalette();
        this.CopyColorsTo(copy);
        return copy;
    }
}
