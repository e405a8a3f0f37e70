/// <summary>
/// Stores a box as an origin and an extent on each of the X, Y and Z axes, each behind a plain
/// getter and setter. All six values start at zero, and the setters do no checks, so any double,
/// including negative or NaN values, is stored as given.
/// </summary>
internal sealed class BoundingBox8 : IndexHolder7 {
    private double originX;
    private double originY;
    private double extentX;
    private double extentY;
    private double originZ;
    private double extentZ;
    public double GetOriginX() {
        return originX;
    }
    public void SetOriginX(double value) {
        originX = value;
    }
    public double GetOriginY() {
        return originY;
    }
    public void SetOriginY(double value) {
        originY = value;
    }
    public double GetExtentX() {
        return extentX;
    }
    public void SetExtentX(double value) {
        extentX = value;
    }
    public double GetExtentY() {
        return extentY;
    }
    public void SetExtentY(double value) {
        extentY = value;
    }
    public double GetOriginZ() {
        return originZ;
    }
    public void SetOriginZ(double value) {
        originZ = value;
    }
    public double GetExtentZ() {
        return extentZ;
    }
    public void SetExtentZ(double value) {
        extentZ = value;
    }
}
