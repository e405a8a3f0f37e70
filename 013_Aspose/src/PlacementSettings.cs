/// <summary>
/// Plain holder for placement values: left and top offsets, a rotation angle, a scale, a color
/// matrix and an opacity, each behind a getter and setter pair with no validation. Each private
/// field starts at its type's default, so scale and opacity read 0 and the matrix reads null until
/// set.
/// </summary>
internal sealed class PlacementSettings : ColorSpaceOptions
{
    private float left;
    private float top;
    private int angle;
    private double scale;
    private ColorMap2 matrix;
    private float opacity;
    /// <summary>
    /// Public field set per instance to ColorMap2.CreateIdentity(); it is separate from the private
    /// matrix, which stays null until Matrix(value) is called.
    /// </summary>
    public ColorMap2 DefaultMatrix = ColorMap2.CreateIdentity();
    
    public PlacementSettings()
    {
    }
    
    public float Left()
    {
        return this.left;
    }
    
    public void Left(float value)
    {
        this.left = value;
    }
    
    public float Top()
    {
        return this.top;
    }
    
    public void Top(float value)
    {
        this.top = value;
    }
    
    public int Angle()
    {
        return this.angle;
    }
    
    public void Angle(int value)
    {
        this.angle = value;
    }
    
    public double Scale()
    {
        return this.scale;
    }
    
    public void Scale(double value)
    {
        this.scale = value;
    }
    
    public ColorMap2 Matrix()
    {
        return this.matrix;
    }
    
    public void Matrix(ColorMap2 value)
    {
        this.matrix = value;
    }
    
    public float Opacity()
    {
        return this.opacity;
    }
    
    public void Opacity(float value)
    {
        this.opacity = value;
    }
}
