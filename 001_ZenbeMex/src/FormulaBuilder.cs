/// <summary>
/// Factory whose four-argument build appends its arguments to a new FormulaList through biws in a
/// fixed order: s2 first, then z1, z1s1 and s1z.
/// </summary>
internal sealed class FormulaBuilder : FormulaFactory
{
    public FormulaBuilder()
    {
    }

    protected override FormulaList BuildFormula(FormulaArgument z1, FormulaArgument z1s1, FormulaArgument s2, FormulaArgument s1z)
    {
        var vna = new FormulaList();
        vna.biws(s2);
        vna.biws(z1);
        vna.biws(z1s1);
        vna.biws(s1z);
        return vna;
    }

    protected override FormulaNode BuildFormula(int n, FormulaNode s1, FormulaNode s2)
    {
        return null;
    }
}
