/*
 * YCbCrConverter2 fills four shared fixed-point chroma tables once in its static constructor and
 * gives each instance a byte code table when OnInitialized runs. QueryDispatcher looks up named
 * properties in a StyleResolver and stores the resolved values in a property collection chosen at
 * construction. RenderOperationBase sends every write call through CombineMatrix and then passes
 * the stored render target to one of two abstract execute methods.
 */
using System;

internal abstract class YCbCrConverter2 : PixelConverter2
{
    #region Static Fields

    protected static int[] CbBlueTable;
    protected static int[] CbGreenTable;
    protected static int[] CrGreenTable;
    protected static int[] CrRedTable;
    #endregion

    #region Fields

    protected RasterData2 canvas;

    #endregion

    #region .ctors
    static YCbCrConverter2()
    {
        InitializeTables();
    }

    protected YCbCrConverter2()
    {
    }

    protected override void OnInitialized()
    {
        canvas = CodeTableFactory.CreateByteCodeTable();
    }
    #endregion

    #region Methods

    private static void InitializeTables()
    {
        CrRedTable = new int[256];
        CbBlueTable = new int[256];
        CrGreenTable = new int[256];
        CbGreenTable = new int[256];
        // i is the table index and j is the signed chroma i - 128, so index 128 means zero chroma.
        // At that index every table holds 0 except CbGreenTable, which holds 32768.
        int i = 0;
        int j = -128;
        while (i < 256)
        {
            // Addition binds tighter than >>, so adding 32768 rounds the 16.16 product to the
            // nearest integer before the shift. For i = 0, (91881 * -128 + 32768) >> 16 gives
            // -179, and i = 255 gives 178.
            CrRedTable[i] = ToFixed(1.402) * j + 32768 >> 16;
            CbBlueTable[i] = ToFixed(1.772) * j + 32768 >> 16;
            // The green tables are not shifted and stay in 16.16 scale; only CbGreenTable carries
            // the 32768 rounding half.
            CrGreenTable[i] = -ToFixed(0.71414) * j;
            CbGreenTable[i] = -ToFixed(0.34414) * j + 32768;
            i++;
            j++;
        }
    }

    private static int ToFixed(double value)
    {
        // Converts to 16.16 fixed point by scaling by 65536 and adding 0.5 before truncation; for
        // example, 1.402 gives 91881.
        return (int)(value * 65536d + 0.5);
    }
    #endregion
}

internal sealed class QueryDispatcher : IWriter
{
    #region Fields

    private NamedPropertyCollection properties;
    private StyleResolver resolver;

    #endregion

    #region .ctors

    /// <summary>
    /// A non-null config gives a ParentAwareNode over a new StyleScope, and a null config gives a
    /// LoaderWrapper; GetHandler returns whichever was built.
    /// </summary>
    public QueryDispatcher(StyleResolver resolver, IConfigNode config)
    {
        this.resolver = resolver;
        if (config != null)
        {
            properties = new ParentAwareNode(new StyleScope(resolver), config, resolver);
        }
        else
        {
            properties = new LoaderWrapper(resolver);
        }
    }

    #endregion

    #region Methods

    public NamedPropertyCollection GetHandler()
    {
        return this.properties;
    }

    public void Write(string name, INodeTree node, bool skip)
    {
        // Names are lower-cased with the invariant culture, so lookup ignores case. An unknown
        // name gets index -1, which is only reported through the resolver's options, and nothing
        // is written.
        int index = resolver.GetIndexByName(name.ToLowerInvariant());
        if (index != -1)
        {
            PropertyRule rule = resolver.GetPropertyByIndex(index);
            // When IsImportant is true, the whole node goes to the rule as a ParameterWriterBase,
            // with this dispatcher passed along. A rule of any other type yields null from the
            // as-cast and throws.
            if (!resolver.IsImportant(index))
            {
                ValueCodeBase value = rule.Resolve(node, resolver);
                // A value whose GetCode is not 2 throws when node has a first child. Otherwise the
                // value is stored at the rule's index, with skip passed through.
                if (value.GetCode() != 2 && node.GetFirstChild() != null)
                {
                    throw ErrorFactory.azbh(name);
                }
                properties.SetValueAt(index, value, skip);
                return;
            }
            else
            {
                ((object)rule as ParameterWriterBase).CollectBorderRules(resolver, this, node, skip);
            }
        }
        else
        {
            resolver.GetOptions().yvo(new CodecException2(string.Format(StringTable.GetString(1522999493), name)));
        }
    }
    #endregion
}

internal abstract class RenderOperationBase : IDrawingWriter
{
    #region Fields

    private IRenderTarget target;

    #endregion

    #region .ctors

    internal RenderOperationBase(IRenderTarget target)
    {
        this.target = target;
    }

    #endregion

    #region Methods

    internal abstract void ExecutePrimary(AffineMatrix3 matrix, Drawable drawable, IRenderTarget renderTarget);

    internal abstract void ExecuteSecondary(AffineMatrix3 matrix, Drawable drawable, IRenderTarget renderTarget);

    public void WriteOperator(IReportBuilder builder, uint code)
    {
        WriteOperatorWithOptions(builder, code, new AffineMatrix3());
    }

    public void WriteOperatorWithOptions(IReportBuilder builder, uint code, AffineMatrix3 matrix)
    {
        WriteObjectWithOptions(builder, new UIntValue(code), matrix);
    }

    public void WriteObject(IReportBuilder builder, ValueObjectBase value)
    {
        WriteObjectWithOptions(builder, value, new AffineMatrix3());
    }

    public void WriteObjectWithOptions(IReportBuilder builder, ValueObjectBase value, AffineMatrix3 matrix)
    {
        // The drawable is looked up from the builder's layout. When none is found, nothing is
        // executed, though CombineMatrix has already queried the builder.
        AffineMatrix3 combined = this.CombineMatrix(builder, value, matrix);
        Drawable drawable = GetDrawable(builder, value, combined);
        if (drawable == null)
        {
            return;
        }

        ExecutePrimary(combined, drawable, this.target);
    }

    public void WriteObjectWithResources(IReportBuilder builder, ValueObjectBase value, Drawable drawable, AffineMatrix3 matrix)
    {
        AffineMatrix3 combined = this.CombineMatrix(builder, value, matrix);
        if (drawable == null)
        {
            return;
        }

        ExecutePrimary(combined, drawable, this.target);
    }

    /// <summary>
    /// Works the same as WriteObjectWithResources except that it calls ExecuteSecondary instead of
    /// ExecutePrimary.
    /// </summary>
    public void WriteObjectWithResourcesAsync(IReportBuilder builder, ValueObjectBase value, Drawable drawable, AffineMatrix3 matrix)
    {
        AffineMatrix3 combined = this.CombineMatrix(builder, value, matrix);
        if (drawable == null)
        {
            return;
        }

        ExecuteSecondary(combined, drawable, this.target);
    }

    private AffineMatrix3 CombineMatrix(IReportBuilder builder, ValueObjectBase value, AffineMatrix3 matrix)
    {
        // Copies the six components into a new matrix, so the caller's matrix object is never the
        // one passed to Multiply.
        AffineMatrix3 result = new AffineMatrix3();
        result.SetM11(matrix.GetM11());
        result.SetM12(matrix.GetM12());
        result.SetM21(matrix.GetM21());
        result.SetM22(matrix.GetM22());
        result.SetOffsetX(matrix.GetOffsetX());
        result.SetOffsetY(matrix.GetOffsetY());
        // CFF sections cast the style to GlyphMetricsProvider and use the typeface matrix for this
        // value, and other sections use the style's GetPoint matrix. In both cases that matrix is
        // the left operand of Multiply.
        if (builder.GetSection() == FontFormat.CFF)
        {
            result = ((GlyphMetricsProvider)builder.GetStyle()).ResolveTypeface(value).Multiply(result);
        }
        else
        {
            result = builder.GetStyle().GetPoint().Multiply(result);
        }

        return result;
    }

    private static Drawable GetDrawable(IReportBuilder builder, ValueObjectBase value, AffineMatrix3 matrix)
    {
        return builder.GetLayout().aesh(value);
    }
    #endregion
}
