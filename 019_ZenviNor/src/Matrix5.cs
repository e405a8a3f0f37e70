/// <summary>
/// Stores a 5×5 float matrix as 25 separate fields, row by row. The named accessors GetMrc/SetMrc
/// use a one-based row r and column c, while the indexer, LoadValues and ToJagged use zero-based
/// jagged arrays. The indexer works by copying the whole matrix out with ToJagged and, on a write,
/// back in with LoadValues. The parameterless constructor yields the identity matrix.
/// </summary>
internal sealed class Matrix5
{
    /// <summary>
    /// Only the five diagonal entries are set to 1. The other twenty keep the float default of 0,
    /// which gives the identity.
    /// </summary>
    public Matrix5()
    {
        _mm00 = 1f;
        _mm11 = 1f;
        _mm22 = 1f;
        _mm33 = 1f;
        _mm44 = 1f;
    }

    /// <summary>
    /// The matrix copies the values and keeps no reference to m, so later changes to m do not reach
    /// it.
    /// </summary>
    public Matrix5(float[][] m)
    {
        LoadValues(m);
    }

    /// <summary>
    /// Accessor names are one-based: GetMrc reads _mm(r-1)(c-1). For example, GetM11 reads _mm00,
    /// and GetM23 returns the same value as this[1, 2].
    /// </summary>
    public float GetM11()
    {
        return _mm00;
    }

    public void SetM11(float @value)
    {
        _mm00 = @value;
    }

    public float GetM12()
    {
        return _mm01;
    }

    public void SetM12(float @value)
    {
        _mm01 = @value;
    }

    public float GetM13()
    {
        return _mm02;
    }

    public void SetM13(float @value)
    {
        _mm02 = @value;
    }

    public float GetM14()
    {
        return _mm03;
    }

    public void SetM14(float @value)
    {
        _mm03 = @value;
    }

    public float GetM15()
    {
        return _mm04;
    }

    public void SetM15(float @value)
    {
        _mm04 = @value;
    }

    public float GetM21()
    {
        return _mm10;
    }

    public void SetM21(float @value)
    {
        _mm10 = @value;
    }

    public float GetM22()
    {
        return _mm11;
    }

    public void SetM22(float @value)
    {
        _mm11 = @value;
    }

    public float GetM23()
    {
        return _mm12;
    }

    public void SetM23(float @value)
    {
        _mm12 = @value;
    }

    public float GetM24()
    {
        return _mm13;
    }

    public void SetM24(float @value)
    {
        _mm13 = @value;
    }

    public float GetM25()
    {
        return _mm14;
    }

    public void SetM25(float @value)
    {
        _mm14 = @value;
    }

    public float GetM31()
    {
        return _mm20;
    }

    public void SetM31(float @value)
    {
        _mm20 = @value;
    }

    public float GetM32()
    {
        return _mm21;
    }

    public void SetM32(float @value)
    {
        _mm21 = @value;
    }

    public float GetM33()
    {
        return _mm22;
    }

    public void SetM33(float @value)
    {
        _mm22 = @value;
    }

    public float GetM34()
    {
        return _mm23;
    }

    public void SetM34(float @value)
    {
        _mm23 = @value;
    }

    public float GetM35()
    {
        return _mm24;
    }

    public void SetM35(float @value)
    {
        _mm24 = @value;
    }

    public float GetM41()
    {
        return _mm30;
    }

    public void SetM41(float @value)
    {
        _mm30 = @value;
    }

    public float GetM42()
    {
        return _mm31;
    }

    public void SetM42(float @value)
    {
        _mm31 = @value;
    }

    public float GetM43()
    {
        return _mm32;
    }

    public void SetM43(float @value)
    {
        _mm32 = @value;
    }

    public float GetM44()
    {
        return _mm33;
    }

    public void SetM44(float @value)
    {
        _mm33 = @value;
    }

    public float GetM45()
    {
        return _mm34;
    }

    public void SetM45(float @value)
    {
        _mm34 = @value;
    }

    public float GetM51()
    {
        return _mm40;
    }

    public void SetM51(float @value)
    {
        _mm40 = @value;
    }

    public float GetM52()
    {
        return _mm41;
    }

    public void SetM52(float @value)
    {
        _mm41 = @value;
    }

    public float GetM53()
    {
        return _mm42;
    }

    public void SetM53(float @value)
    {
        _mm42 = @value;
    }

    public float GetM54()
    {
        return _mm43;
    }

    public void SetM54(float @value)
    {
        _mm43 = @value;
    }

    public float GetM55()
    {
        return _mm44;
    }

    public void SetM55(float @value)
    {
        _mm44 = @value;
    }

    /// <summary>
    /// Indices are zero-based and must lie in 0..4, and anything else throws
    /// IndexOutOfRangeException from the jagged array. Each read allocates a fresh 5×5 copy just to
    /// return one element.
    /// </summary>
    public float this[int i, int j]
    {
        get
        {
            return ToJagged()[i][j];
        }
        set
        {
            // Copies all 25 values out, changes one and reloads all 25. For example, this[4, 0] =
            // 2f ends with _mm40 equal to 2, which GetM51 then returns.
            var ts = ToJagged();
            ts[i][j] = value;
            LoadValues(ts);
        }
    }

    /// <summary>
    /// Requires at least five rows with at least five entries each. A shorter array or row throws
    /// IndexOutOfRangeException, a null array or row throws NullReferenceException, and entries
    /// past index 4 are ignored. Because fields are assigned in order, a failure part-way leaves
    /// the earlier rows already overwritten.
    /// </summary>
    internal void LoadValues(float[][] m)
    {
        _mm00 = m[0][0];
        _mm01 = m[0][1];
        _mm02 = m[0][2];
        _mm03 = m[0][3];
        _mm04 = m[0][4];
        _mm10 = m[1][0];
        _mm11 = m[1][1];
        _mm12 = m[1][2];
        _mm13 = m[1][3];
        _mm14 = m[1][4];
        _mm20 = m[2][0];
        _mm21 = m[2][1];
        _mm22 = m[2][2];
        _mm23 = m[2][3];
        _mm24 = m[2][4];
        _mm30 = m[3][0];
        _mm31 = m[3][1];
        _mm32 = m[3][2];
        _mm33 = m[3][3];
        _mm34 = m[3][4];
        _mm40 = m[4][0];
        _mm41 = m[4][1];
        _mm42 = m[4][2];
        _mm43 = m[4][3];
        _mm44 = m[4][4];
    }

    /// <summary>
    /// Returns a new array on every call, so the caller may modify it without touching the matrix.
    /// </summary>
    internal float[][] ToJagged()
    {
        var m = new float[5][];
        // Each row needs its own array, because new float[5][] creates only null row slots.
        for (var i = 0; i < 5; i++)
        {
            m[i] = new float[5];
        }
        m[0][0] = _mm00;
        m[0][1] = _mm01;
        m[0][2] = _mm02;
        m[0][3] = _mm03;
        m[0][4] = _mm04;
        m[1][0] = _mm10;
        m[1][1] = _mm11;
        m[1][2] = _mm12;
        m[1][3] = _mm13;
        m[1][4] = _mm14;
        m[2][0] = _mm20;
        m[2][1] = _mm21;
        m[2][2] = _mm22;
        m[2][3] = _mm23;
        m[2][4] = _mm24;
        m[3][0] = _mm30;
        m[3][1] = _mm31;
        m[3][2] = _mm32;
        m[3][3] = _mm33;
        m[3][4] = _mm34;
        m[4][0] = _mm40;
        m[4][1] = _mm41;
        m[4][2] = _mm42;
        m[4][3] = _mm43;
        m[4][4] = _mm44;
        return m;
    }

    /// <summary>
    /// Field _mmRC holds zero-based row R and column C. There is no other storage, so every access
    /// path ends at these fields.
    /// </summary>
    private float _mm00;

    private float _mm01;

    private float _mm02;

    private float _mm03;

    private float _mm04;

    private float _mm10;

    private float _mm11;

    private float _mm12;

    private float _mm13;

    private float _mm14;

    private float _mm20;

    private float _mm21;

    private float _mm22;

    private float _mm23;

    private float _mm24;

    private float _mm30;

    private float _mm31;

    private float _mm32;

    private float _mm33;

    private float _mm34;

    private float _mm40;

    private float _mm41;

    private float _mm42;

    private float _mm43;

    private float _mm44;
}
