/// <summary>
/// Holds a swept-surface record that is built from a flat list of floats. Initialize fills the base
/// position, the two points and the two parameters, and then derives an orientation matrix from the
/// start point alone. The setters only assign their field, so calling SetStartPoint later does not
/// recompute the orientation. Equality adds the points and the parameters to the base comparison.
/// </summary>
internal sealed class SweptSurfaceRecord : PolygonBase {
    private ZenviNor.Primitives.Point3D startPoint;
    private ZenviNor.Primitives.Point3D endPoint;
    private float startParameter;
    private float endParameter;
    private ZenviNor.FileFormats.Cad.CadObjects.CadSweptSurface sweptSurface;
    private Matrix4 orientation;
    public ZenviNor.FileFormats.Cad.CadObjects.CadSweptSurface GetSweptSurface() {
        return sweptSurface;
    }
    public void SetSweptSurface(ZenviNor.FileFormats.Cad.CadObjects.CadSweptSurface value) {
        sweptSurface = value;
    }
    public ZenviNor.Primitives.Point3D GetStartPoint() {
        return startPoint;
    }
    public void SetStartPoint(ZenviNor.Primitives.Point3D value) {
        startPoint = value;
    }
    public ZenviNor.Primitives.Point3D GetEndPoint() {
        return endPoint;
    }
    public void SetEndPoint(ZenviNor.Primitives.Point3D value) {
        endPoint = value;
    }
    public float GetStartParameter() {
        return startParameter;
    }
    public void SetStartParameter(float value) {
        startParameter = value;
    }
    public float GetEndParameter() {
        return endParameter;
    }
    public void SetEndParameter(float value) {
        endParameter = value;
    }
    public Matrix4 GetOrientation() {
        return orientation;
    }
    public void SetOrientation(Matrix4 value) {
        orientation = value;
    }
    public override string GetTypeName() {
        return ResourceStrings2.GetString(-923331069);
    }
    public override void Initialize(string name, System.Collections.Generic.List<int> intValues, System.Collections.Generic.List<float> floatValues, System.Collections.Generic.List<string> stringValues) {
        base.Initialize(name, intValues, floatValues, stringValues);
        // floatValues must hold at least eleven entries: 0–2 are the position, 3–5 the start
        // point, 6–7 the parameters and 8–10 the end point. A shorter list makes the List indexer
        // throw ArgumentOutOfRangeException.
        SetPosition(new ZenviNor.Primitives.Point3D((double)floatValues[0], (double)floatValues[1], (double)floatValues[2], 1d));
        startParameter = floatValues[6];
        endParameter = floatValues[7];
        startPoint = new ZenviNor.Primitives.Point3D((double)floatValues[3], (double)floatValues[4], (double)floatValues[5], 1d);
        endPoint = new ZenviNor.Primitives.Point3D((double)floatValues[8], (double)floatValues[9], (double)floatValues[10], 1d);
        // This must run after startPoint is assigned, because the orientation is computed only
        // from the start point.
        UpdateOrientation();
    }
    private void UpdateOrientation() {
        float angleX, baseX, axisY, axisZ, axisLength, projectedZ, angleY;
        Matrix4 rotation = new Matrix4();
        double directionY;
        float zero = 0f;
        axisY = 0f;
        axisZ = 1f;
        double directionX = startPoint.X;
        directionY = startPoint.Y;
        // The axis is fixed at (0, 1), so the length is 1. The guard below therefore accepts only
        // start points whose |Y| is at most 1; for any other start point, orientation keeps the
        // default-constructed Matrix4.
        axisLength = (float)System.Math.Sqrt((double)(axisY * axisY + axisZ * axisZ));
        if (System.Math.Abs(directionY) <= axisLength) {
            if (System.Math.Abs(axisLength) > 0.0001f) {
                float phase = (float)(System.Math.Sign(axisZ) * System.Math.Acos((double)(axisY / axisLength)));
                // Example with start point (1, 0, 0): phase is π/2 and angleX = acos(0) − π/2 = 0.
                // Then projectedZ = 1, basePhase = π/2 and angleY = acos(1) − π/2 = −π/2, so
                // RotationY receives the negated degree value of −π/2 and RotationX receives 0.
                angleX = (float)(System.Math.Acos(directionY / axisLength) - phase);
                baseX = zero;
                projectedZ = (float)(axisY * System.Math.Sin((double)angleX) + axisZ * System.Math.Cos((double)angleX));
                float basePhase = (float)System.Math.Acos(baseX / System.Math.Sqrt((double)(baseX * baseX + projectedZ * projectedZ)));
                angleY = (float)System.Math.Acos(directionX / System.Math.Sqrt((double)(baseX * baseX + projectedZ * projectedZ))) - basePhase;
                // Acos alone cannot carry the sign of Z, so a negative Z negates both angles.
                if (startPoint.Z < 0d) {
                    angleX *= -1f;
                    angleY *= -1f;
                }
                float degreesX = GeometryMath.RadiansToDegrees(angleX);
                rotation = Matrix4.RotationY(-GeometryMath.RadiansToDegrees(angleY)) * Matrix4.RotationX(degreesX);
            }
        }
        orientation = rotation;
    }
    public override bool Equals(object obj) {
        if (!base.Equals(obj)) {
            return false;
        }
        SweptSurfaceRecord other = obj as SweptSurfaceRecord;
        if (other == null) {
            return false;
        }
        // Orientation and sweptSurface take no part in equality. GetHashCode uses only the base
        // hash.
        return startPoint == other.startPoint && endPoint == other.endPoint && startParameter == other.startParameter && endParameter == other.endParameter;
    }
    public override int GetHashCode() {
        return base.GetHashCode();
    }
}
