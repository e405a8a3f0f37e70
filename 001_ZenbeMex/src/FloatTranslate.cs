/// <summary>
/// Holds two floats and uses the matrix that ColorMatrixFactory.CreateGammaMatrix builds from them,
/// either passing it to the context's ajsi() target or running one ColorValue through
/// ColorMatrix.esqx.
/// </summary>
internal sealed class FloatTranslate : udl {
private readonly float x;
private readonly float y;
public FloatTranslate(float xValue,float yValue) {
x=xValue;
y=yValue;
}
public override void afqm(ExecutionContext d) {
d.ajsi().cyzj(ColorMatrixFactory.CreateGammaMatrix(x,y));
}
public override ColorValue afqn(ColorValue d) {
return ColorMatrix.esqx(d,ColorMatrixFactory.CreateGammaMatrix(x,y));
}
public float GetX() {
return x;
}
public float GetY() {
return y;
}
}
