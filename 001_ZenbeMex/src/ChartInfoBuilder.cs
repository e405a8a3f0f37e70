/// <summary>
/// Collects the parts of a chart template through setter calls and turns them into a
/// CertificateTemplate in Build. Repeated calls to a setter overwrite the earlier value. Data can
/// come as one PairExpression or as separate series and category expressions, and the setters keep
/// the two forms from mixing. Setting the pair clears both halves, and setting either half clears
/// the pair.
/// </summary>
internal sealed class ChartInfoBuilder
{
    internal HeaderBlock ChartKind;

    internal CertificateChain ChartArea;

    internal CertificateChain2 Axes;

    internal PairExpression DataSource;

    internal Expression2 SeriesSource;

    internal Expression2 CategorySource;

    internal CertificateChain2 Legend;

    internal PairRecord Formatting;

    internal CurveFactory Options = new CurveFactory(0, (NodeBase2)HeaderBlock.ewhb);

    public void SetChartKind(HeaderBlock d)
    {
        ChartKind = d;
    }

    public void SetChartArea(CertificateChain d)
    {
        ChartArea = d;
    }

    public void SetAxes(CertificateChain2 d)
    {
        Axes = d;
    }

    public void SetDataSource(PairExpression d)
    {
        DataSource = d;
        SeriesSource = null;
        CategorySource = null;
    }

    public void SetSeriesSource(Expression2 d)
    {
        DataSource = null;
        SeriesSource = d;
    }

    public void SetSeriesSource(kwm d)
    {
        SetSeriesSource(new Expression2(d));
    }

    public void SetCategorySource(Expression2 d)
    {
        DataSource = null;
        CategorySource = d;
    }

    public void SetCategorySource(kwm d)
    {
        SetCategorySource(new Expression2(d));
    }

    public void SetLegend(CertificateChain2 d)
    {
        Legend = d;
    }

    public void SetFormatting(PairRecord d)
    {
        Formatting = d;
    }

    public CertificateTemplate Build()
    {
        // Every part is required, and the data check passes only with a pair or with both halves.
        // For example, calling only SetSeriesSource leaves CategorySource null, so Build throws.
        // When DataSource is null, Build combines the two halves into a new PairExpression.
        if (ChartKind == null || ChartArea == null || Axes == null || (DataSource == null && (SeriesSource == null || CategorySource == null)) || Legend == null || Formatting == null)
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077952292));
        }
        return new CertificateTemplate(HeaderBlock.ewhb, ChartKind, ChartArea, Axes, DataSource ?? new PairExpression(SeriesSource, CategorySource), Legend, Formatting, null, null, null);
    }
}
