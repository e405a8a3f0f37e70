/// <summary>
/// Builds a CellColumnRedaction from an XML element. A non-empty regularExpression attribute is
/// required. The replacement text, column index, worksheet index and worksheet name are read and
/// packed into a CellFilter, a Regex and ReplacementOptions. GetName and GetRedactionType report
/// the element name and the result type this reader handles.
/// </summary>
internal sealed class CellColumnRedactionReader : RedactionOptionsSerializer {
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return "cellColumnRedaction";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Type GetRedactionType() {
        return typeof(GalnoRas.Redaction.Redactions.CellColumnRedaction);
    }

    public override GalnoRas.Redaction.Redaction ReadRedaction(System.Xml.XmlElement element) {
        string attribute = element.GetAttribute("regularExpression");
        if (!string.IsNullOrEmpty(attribute)) {
            string attribute2 = element.GetAttribute("replacement");
            int num = -1;
            // int.TryParse sets the out value to 0 on failure, so this reset is needed to keep -1
            // as the marker for a missing column: columnIndex="abc" gives -1, and "3" gives 3.
            if (!int.TryParse(element.GetAttribute("columnIndex"), out num)) {
                num = -1;
            }
            int num2 = -1;
            if (!int.TryParse(element.GetAttribute("worksheetIndex"), out num2)) {
                num2 = -1;
            }
            string attribute3 = element.GetAttribute("wokrsheetName");
            // A non-empty worksheet name wins over the index. With name "Sheet1" and
            // worksheetIndex="2", WorkSheetIndex becomes -1. With no name, it becomes 2.
            return new GalnoRas.Redaction.Redactions.CellColumnRedaction(new GalnoRas.Redaction.Redactions.CellFilter {
                WorkSheetName = attribute3,
                WorkSheetIndex = (string.IsNullOrEmpty(attribute3) ? num2 : -1),
                ColumnIndex = num
            }, new System.Text.RegularExpressions.Regex(attribute), new GalnoRas.Redaction.Redactions.ReplacementOptions(attribute2));
        }
        // Reached when the regularExpression attribute is absent or empty, because GetAttribute
        // returns an empty string for a missing attribute.
        throw new GalnoRas.Redaction.Exceptions.GalnoRasRedactionException("CellColumnRedaction is missing its mandatory attribute: regular expression.");
    }
}
