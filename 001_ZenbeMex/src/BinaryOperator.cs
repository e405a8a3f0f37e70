/*
 * Holds two small helpers: an evaluation step that replaces the top two stack values with their
 * combination, and a static table that maps text keys to integer codes. The table is built once,
 * and each lookup uses the key's text.
 */
using System;
using System.Collections.Generic;

/// <summary>
///     Pops two operands and pushes their combined value.
/// </summary>
internal sealed class BinaryOperator : NodeVisitorBase {
    #region public methods

    /// <summary>
    /// The default singleton instance.
    /// </summary>
    public static readonly BinaryOperator Instance = new BinaryOperator();
    
    #endregion
    
    #region protected methods

    public override void Evaluate(EvalStack stack) {
        // The right operand was pushed last, so it is popped first; swapping the two pops would
        // reverse the operands passed to Combine.
        CoordinateValue right = stack.Pop();
        CoordinateValue left = stack.Pop();
        stack.Push(new CoordinateValue(left.GetValue().Combine(right.GetValue())));
    }
    
    #endregion
}

/// <summary>
///     Maps keys to codes.
/// </summary>
internal sealed class CodeTable2 {
    #region modules

    /// <summary>
    /// Built once when the type is first used; keys compare with OrdinalIgnoreCase, so lookups
    /// ignore letter case.
    /// </summary>
    private static readonly IDictionary<string, int> codes = CreateCodes();
    
    #endregion
    #region private methods

    private static IDictionary<string, int> CreateCodes()
    {
        return new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            {StringTable2.Lookup(-2077972720), 13004},
            {StringTable2.Lookup(-2077982031), 12748},
            {StringTable2.Lookup(-2076676756), 13260},
            {StringTable2.Lookup(-2077972959), 14540},
            {StringTable2.Lookup(-2076412042), 13516},
            {StringTable2.Lookup(-2076676712), 14028},
            {StringTable2.Lookup(-2076412092), 13772},
            {StringTable2.Lookup(-2077784023), 14796},
            {StringTable2.Lookup(-2077783969), 16588},
            {StringTable2.Lookup(-2078002637), 14284}
        };
    }
    #endregion
    #region public methods

    public static int GetCode(IByteStream key)
    {
        int code;
        // An unknown key throws instead of returning a default; IsUnknownKey lets a caller test
        // the same text first.
        if (codes.TryGetValue(key.GetText(), out code))
        {
            return code;
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2077785420));
    }

    public static bool IsUnknownKey(IByteStream key)
    {
        return !codes.ContainsKey(key.GetText());
    }
    #endregion
}
