/*
 * Writes an evaluation-expression object as its subclass name and base fields, then every
 * parameter in its list, in order and each under its own type code.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConstants;
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class DbEvalExprSerializer : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923312814);
    }

    protected override void WriteSubclassData(CadBaseObject cadObj, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObj, writer);
        // Expects a CadDbEvalExpr; any other object makes this cast throw InvalidCastException.
        foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter dbEvalExprParameter in ((CadDbEvalExpr)cadObj).DbEvalExprParameterList)
        {
            writer.WriteAttribute(dbEvalExprParameter.Type, dbEvalExprParameter, false);
        }
    }
}
