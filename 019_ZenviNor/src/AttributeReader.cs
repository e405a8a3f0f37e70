/// <summary>
/// Maps text operators from a parsed stream onto fields of a CadSummaryRecord. Font names are
/// translated through a fixed table, other string operands are stored as read, and "show" appends
/// every operand in a linked chain to the record's entry list. Each call handles one operator with
/// its first operand. That operand's short value must equal the code the case expects, or an error
/// built by CharTables is thrown. Unknown operators do not throw: they are reported by wrapping a
/// message that names the operator in an Observer and passing it down a chain of calls that starts
/// at the record.
/// </summary>
internal sealed class AttributeReader : IFileSink
{
    /// <summary>
    /// Target record
    /// </summary>
    private CadSummaryRecord DC;

    /// <summary>
    /// Font lookup
    /// </summary>
    static readonly Registry2<CodedValue> fontMap = new Registry2<CodedValue>();

    /// <summary>
    /// Only these six font names are accepted by findfont and xshow; any other name makes the
    /// lookup return null and the call throws.
    /// </summary>
    static AttributeReader()
    {
        fontMap.droj("Courier", StyleCatalog.Primitives2.fkcc);
        fontMap.droj("Courier-Oblique", StyleCatalog.Primitives2.fkcd);
        fontMap.droj("Courier-Bold", StyleCatalog.Primitives2.fjub);
        fontMap.droj("Courier-BoldOblique", StyleCatalog.Primitives2.fkce);
        fontMap.droj("Helvetica", StyleCatalog.Primitives2.fkcf);
        fontMap.droj("Helvetica-Oblique", StyleCatalog.Primitives2.fkcg);
    }

    public AttributeReader(CadSummaryRecord xs)
    {
        DC = xs;
    }

    /// <summary>
    /// Executes the current.
    /// </summary>
    /// <param name="Operator">The operator.</param>
    /// <param name="Next">The next.</param>
    /// <param name="flag">Not used.</param>
    public void WriteFile(string Operator, IValueAccessor Next, bool flag)
    {
        // Lowercased with the invariant culture, so "FindFont" and "FINDFONT" both reach the
        // findfont case, while the message for unknown operators still shows the original
        // spelling.
        string v = Operator.ToLowerInvariant();


        switch (v)
        {
            case "findfont":
                {
                    // findfont expects operand code 35, while every other case expects 36.
                    if (Next.GetShortValue() != 35)
                        throw CharTables.CreateShortError(Next.GetShortValue());

                    CodedValue font = fontMap.drok(Next.GetDescription());

                    if (font == null)
                        throw CharTables.CreateArgumentError(Next.GetDescription());

                    // The record stores the string form of the table value, not the name read from
                    // the stream.
                    DC.SetLayerName(((KeyedPropertyBase)(object)font).GetStringValue());

                    return;
                }

            case "scalefont":
                {
                    if (Next.GetShortValue() != 36)
                        throw CharTables.CreateShortError(Next.GetShortValue());

                    DC.SetPlotStyleName(Next.GetDescription());

                    return;
                }

            case "setfont":
                {
                    if (Next.GetShortValue() != 36)
                        throw CharTables.CreateShortError(Next.GetShortValue());

                    DC.SetStyleName(Next.GetDescription());

                    return;
                }

            case "show":
                {
                    // The do-while processes the first operand before any null test, so Next must
                    // not be null on entry; an operand with a wrong code throws after the earlier
                    // ones have already been added.
                    do
                    {
                        if (Next.GetShortValue() != 36)
                            throw CharTables.CreateShortError(Next.GetShortValue());

                        DC.GetEntries().Add(Next.GetDescription());

                        // Advances to the next linked operand; a null link ends the loop.
                        Next = Next.__n645b89b8844a44c3ceaa77aa();
                    } while (Next != null);

                    return;
                }

            case "xshow":
                {
                    if (Next.GetShortValue() != 36)
                        throw CharTables.CreateShortError(Next.GetShortValue());

                    CodedValue font = fontMap.drok(Next.GetDescription());

                    if (font == null)
                        throw CharTables.CreateArgumentError(Next.GetDescription());

                    DC.SetMaterialName(((KeyedPropertyBase)(object)font).GetStringValue());

                    return;
                }

            default:
                {
                    // Unknown operators are reported rather than thrown, so processing continues
                    // with the next operator.
                    DC.donl().feld().__n096cb132f43bc03b14bdd428().__n81f5944e9540b1f835ce43da(new Observer(string.Format("PSKots - operator {0} is unknown to handler", Operator)));
                    return;
                }
        }
    }
}
