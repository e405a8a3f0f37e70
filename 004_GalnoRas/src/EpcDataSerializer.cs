/*
 * Converts an EPC payment object to newline-separated text and back, one field per line in a fixed
 * order: service tag, version, charset, identification, BIC, name, IBAN, amount, code, reference,
 * remittance and information. Serialize passes each value through EPC.TruncateToLimit with a
 * label. Deserialize reads the fields back purely by line position.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed class EpcDataSerializer : GalnoRas.Signature.Domain.Extensions.IDataSerializer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string LineBreak = "\n";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string ServiceTag = "BCD";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string DefaultVersion = "002";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string DefaultCharset = "1";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string DefaultIdentification = "SCT";

    /// <summary>
    /// Returns an empty string for anything that is not an EPC. Every line, the last included, ends
    /// with "\n", and the amount uses the invariant culture, so 12.5 is written as "12.5".
    /// </summary>
    public string Serialize(object obj)
    {
        string result = string.Empty;
        GalnoRas.Signature.Domain.Extensions.EPC ePC = obj as GalnoRas.Signature.Domain.Extensions.EPC;
        if (ePC != null)
        {
            string value = string.Empty + FormatLine(string.Empty, EpcDataSerializer.ServiceTag) + FormatLine(string.Empty, ePC.Version) + FormatLine(string.Empty, ePC.Charset) + FormatLine(string.Empty, ePC.Identification) + FormatLine("BIC", ePC.BIC) + FormatLine("Name", ePC.Name) + FormatLine("IBAN", ePC.IBAN);
            string amount = FormatLine("EUR{0}", ePC.Amount.ToString(CultureInfo.InvariantCulture));
            result = value + amount + FormatLine("Code", ePC.Code) + FormatLine("Reference", ePC.Reference) + FormatLine("Remittance", ePC.Remittance) + FormatLine("Information", ePC.Information);
        }
        return result;
    }

    /// <summary>
    /// T needs a public parameterless constructor. Any T other than EPC comes back newly created
    /// and unfilled, and lines past the end of content read as empty strings.
    /// </summary>
    public T Deserialize<T>(string content) where T : class
    {
        T result = (T)Activator.CreateInstance(typeof(T));
        GalnoRas.Signature.Domain.Extensions.EPC ePC = result as GalnoRas.Signature.Domain.Extensions.EPC;
        if (ePC != null)
        {
            string[] array = content.Split(new char[1] { EpcDataSerializer.LineBreak[0] });
            int index = 0;
            // The service tag line is skipped without being checked.
            GetLine(array, index++);
            ePC.SetVersion(GetLine(array, index++));
            ePC.SetCharset(GetLine(array, index++));
            ePC.SetIdentification(GetLine(array, index++));
            ePC.BIC = GetLine(array, index++);
            ePC.Name = GetLine(array, index++);
            ePC.IBAN = GetLine(array, index++);
            string text = GetLine(array, index++);
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            // Matches digits with an optional invariant decimal separator and fraction. For
            // "EUR12.50", the first match "12.50" parses to 12.5; with no digits, Amount keeps its
            // initial value.
            Regex regex = new Regex("\\d+(" + "\\" + invariantCulture.NumberFormat.CurrencyDecimalSeparator + "\\d+)?");
            if (regex.IsMatch(text))
            {
                Match match = regex.Match(text);
                if (match != null && !string.IsNullOrEmpty(match.Value) && double.TryParse(match.Value, NumberStyles.Any, invariantCulture, out var result2))
                {
                    ePC.Amount = result2;
                }
            }
            ePC.Code = GetLine(array, index++);
            ePC.Reference = GetLine(array, index++);
            ePC.Remittance = GetLine(array, index++);
            ePC.Information = GetLine(array, index++);
        }
        return result;
    }

    private string FormatLine(string itemName, string itemValue)
    {
        return GalnoRas.Signature.Domain.Extensions.EPC.TruncateToLimit(itemName, itemValue) + LineBreak;
    }

    /// <summary>
    /// The bounds check makes short input yield empty fields instead of an exception.
    /// </summary>
    private string GetLine(string[] data, int idx)
    {
        string result = string.Empty;
        if (data.Length > idx)
        {
            result = data[idx];
        }
        return result;
    }
}
