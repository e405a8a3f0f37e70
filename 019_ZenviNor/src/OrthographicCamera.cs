/// <summary>
/// Holds an orthographic camera's x and y magnification and near and far clip distances, writes
/// them as JSON properties, builds the projection matrix from them and checks them during
/// validation. Values arrive as floats, are held as doubles and are read back as floats by the
/// getters, which feed both the matrix and the validation check.
/// </summary>
internal sealed class OrthographicCamera : ZenviNor.FileFormats.GLB.ExtraProperties, ZenviNor.FileFormats.GLB.ICamera
{
    /// <summary>
    /// No range checks happen here, so out-of-range values are only caught when validation runs
    /// ValidateParameters.
    /// </summary>
    internal OrthographicCamera(float xMag, float yMag, float zNear, float zFar) : base(null)
    {
        this.xMag = xMag;
        this.yMag = yMag;
        this.zNear = zNear;
        this.zFar = zFar;
    }

    internal override void WriteJson(ValueWriter5 writer)
    {
        base.WriteJson(writer);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923356898), new System.Nullable<double>(xMag), default(System.Nullable<double>));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923356445), new System.Nullable<double>(yMag), default(System.Nullable<double>));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923356440), new System.Nullable<double>(zFar), default(System.Nullable<double>));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923356419), new System.Nullable<double>(zNear), default(System.Nullable<double>));
    }

    public bool IsPerspective
    {
        get
        {
            return false;
        }
    }

    public bool IsOrthographic
    {
        get
        {
            return true;
        }
    }

    public float GetXMag()
    {
        return (float)xMag;
    }

    public float GetYMag()
    {
        return (float)yMag;
    }

    public float GetZNear()
    {
        return (float)zNear;
    }

    public float GetZFar()
    {
        return (float)zFar;
    }

    public System.Numerics.Matrix4x4 Matrix
    {
        get
        {
            return ZenviNor.FileFormats.GLB.Transforms.Projection.CreateOrthographicMatrix(GetXMag(), GetYMag(), GetZNear(), GetZFar());
        }
    }

    /// <summary>
    /// Rules are that zNear is at least 0, and zFar is above 0, above zNear and finite. Both
    /// magnifications must also be above 0. For example, zNear 0.1 with zFar 0.1 fails the
    /// zFar-above-zNear check.
    /// </summary>
    public static void ValidateParameters(float xMag, float yMag, float zNear, float zFar)
    {
        ArgumentGuard.MustBeGreaterThanOrEqualTo<float>(zNear, 0f, ResourceStrings2.GetString(-923356419));
        ArgumentGuard.MustBeGreaterThan<float>(zFar, 0f, ResourceStrings2.GetString(-923356440));
        ArgumentGuard.MustBeGreaterThan<float>(zFar, zNear, ResourceStrings2.GetString(-923356440));
        ArgumentGuard.MustBeLessThan<float>(zFar, float.PositiveInfinity, ResourceStrings2.GetString(-923356440));
        ArgumentGuard.MustBeGreaterThan<float>(xMag, 0f, ResourceStrings2.GetString(-923356898));
        ArgumentGuard.MustBeGreaterThan<float>(yMag, 0f, ResourceStrings2.GetString(-923356445));
    }

    protected override void OnValidateContent(ZenviNor.FileFormats.GLB.Validation.ValidationContext context)
    {
        // The check is handed to the context as a delegate rather than called directly, and it is
        // registered before the base class adds its own checks.
        context.That(new System.Action(Validate));
        base.OnValidateContent(context);
    }

    private void Validate()
    {
        ValidateParameters(GetXMag(), GetYMag(), GetZNear(), GetZFar());
    }

    private double xMag;
    private double yMag;
    private double zNear;
    private double zFar;
}
