/// <summary>
/// A rotatable shape that carries five string properties: path, value, name, note and key. Visitors
/// receive each one through its holder interface in turn. The name can hold four space-separated
/// numbers, which ParseCoordinates turns into doubles, and GetTables reports the Header content
/// category.
/// </summary>
internal sealed class RectangleElement3 : RotatableShape, IPathHolder, INamedValue3, INameHolder, INoteHolder, IKeyHolder2
{
    private string fPath;

    private string fValue;

    private string fName;

    private string fNote;

    private string fKey;

    public string GetPath() { return fPath; }

    public void SetPath(string value) { fPath = value; }

    public string GetValue37() { return fValue; }

    public void SetValue13(string value) { fValue = value; }

    public string GetName() { return fName; }

    public void SetName7(string value) { fName = value; }

    public string GetNote() { return fNote; }

    public void SetNote(string value) { fNote = value; }

    public string GetKey() { return fKey; }

    public void SetKey(string value) { fKey = value; }

    /// <inheritdoc/>

    public override ContentCategory GetTables() { return ContentCategory.Header; }

    internal double[] ParseCoordinates()
    {
        // Returns null for an empty name, for any count other than four parts, or for any part
        // that fails to parse.
        if (string.IsNullOrEmpty(GetName()))
        {
            return null;
        }
        // Splitting on single spaces means doubled spaces produce empty parts, so "1  2 3" gives
        // four parts with one empty and returns null.
        string[] array = GetName().Split(new char[1]
        {
        ' '
        });
        if (array.Length != 4)
        {
            return null;
        }
        double[] array2 = new double[4];
        for (int i = 0; i < 4; i++)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the thread
            // culture, so "0 0 10.5 20" gives {0, 0, 10.5, 20}.
            if (!double.TryParse(array[i], System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out var result))
            {
                return null;
            }
            array2[i] = result;
        }
        return array2;
    }

    /// <inheritdoc/>

    protected override bool CanRegister(IVisitor2 data)
    {
        // Each holder interface is visited before the base registration runs.
        data.Visit((IPathHolder)this);
        data.Visit((INamedValue3)this);
        data.Visit((INameHolder)this);
        data.Visit((INoteHolder)this);
        data.Visit((IKeyHolder2)this);
        return base.CanRegister(data);
    }

    /// <inheritdoc/>

    protected override void UpdateSchema(IEntityVisitor3 schema)
    {
        // Four visits run before the base schema update and Visit12 runs after it; reordering
        // these calls changes the sequence the visitor receives.
        schema.Visit21(this);
        schema.Visit29(this);
        schema.Visit28(this);
        schema.Visit8(this);
        base.UpdateSchema(schema);
        schema.Visit12(this);
    }
}
