/// <summary>
/// Maps the first byte of a record to a FamilyKind and records whether that byte was lowercase. Two
/// dictionaries are filled once in the constructor. TryExtract lets a ConcreteToken call back into
/// ContainsLetter or ReadLetterRecord. Bytes absent from both dictionaries, and empty records, fall
/// back to FamilyKind.None.
/// </summary>
internal sealed class LetterCodeTable : ExtractorBase {
    /// <summary>
    /// Lowercase keys cover only a, b, c, g–j, l–v, x and y, so for example 'd', 'k' and 'z' are
    /// not found here.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<byte, FamilyKind> lowerCodes = new System.Collections.Generic.Dictionary<byte, FamilyKind>();
    /// <summary>
    /// Uppercase keys cover all 26 letters A–Z.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<byte, FamilyKind> upperCodes = new System.Collections.Generic.Dictionary<byte, FamilyKind>();
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each byte may be added only once per dictionary
    /// when extending these tables.
    /// </summary>
    internal LetterCodeTable() {
        lowerCodes.Add(System.Convert.ToByte('a'), FamilyKind.A);
        upperCodes.Add(System.Convert.ToByte('A'), FamilyKind.A);
        lowerCodes.Add(System.Convert.ToByte('b'), FamilyKind.B);
        upperCodes.Add(System.Convert.ToByte('B'), FamilyKind.B);
        lowerCodes.Add(System.Convert.ToByte('c'), FamilyKind.C);
        upperCodes.Add(System.Convert.ToByte('C'), FamilyKind.C);
        upperCodes.Add(System.Convert.ToByte('D'), FamilyKind.D);
        upperCodes.Add(System.Convert.ToByte('E'), FamilyKind.E);
        upperCodes.Add(System.Convert.ToByte('F'), FamilyKind.F);
        lowerCodes.Add(System.Convert.ToByte('g'), FamilyKind.G);
        upperCodes.Add(System.Convert.ToByte('G'), FamilyKind.G);
        lowerCodes.Add(System.Convert.ToByte('h'), FamilyKind.H);
        upperCodes.Add(System.Convert.ToByte('H'), FamilyKind.H);
        lowerCodes.Add(System.Convert.ToByte('i'), FamilyKind.I);
        upperCodes.Add(System.Convert.ToByte('I'), FamilyKind.I);
        lowerCodes.Add(System.Convert.ToByte('j'), FamilyKind.J);
        upperCodes.Add(System.Convert.ToByte('J'), FamilyKind.J);
        upperCodes.Add(System.Convert.ToByte('K'), FamilyKind.K);
        lowerCodes.Add(System.Convert.ToByte('l'), FamilyKind.L);
        upperCodes.Add(System.Convert.ToByte('L'), FamilyKind.L);
        lowerCodes.Add(System.Convert.ToByte('m'), FamilyKind.M);
        upperCodes.Add(System.Convert.ToByte('M'), FamilyKind.M);
        lowerCodes.Add(System.Convert.ToByte('n'), FamilyKind.N);
        upperCodes.Add(System.Convert.ToByte('N'), FamilyKind.N);
        lowerCodes.Add(System.Convert.ToByte('o'), FamilyKind.O);
        upperCodes.Add(System.Convert.ToByte('O'), FamilyKind.O);
        lowerCodes.Add(System.Convert.ToByte('p'), FamilyKind.P);
        upperCodes.Add(System.Convert.ToByte('P'), FamilyKind.P);
        lowerCodes.Add(System.Convert.ToByte('q'), FamilyKind.Q);
        upperCodes.Add(System.Convert.ToByte('Q'), FamilyKind.Q);
        lowerCodes.Add(System.Convert.ToByte('r'), FamilyKind.R);
        upperCodes.Add(System.Convert.ToByte('R'), FamilyKind.R);
        lowerCodes.Add(System.Convert.ToByte('s'), FamilyKind.S);
        upperCodes.Add(System.Convert.ToByte('S'), FamilyKind.S);
        lowerCodes.Add(System.Convert.ToByte('t'), FamilyKind.T);
        upperCodes.Add(System.Convert.ToByte('T'), FamilyKind.T);
        lowerCodes.Add(System.Convert.ToByte('u'), FamilyKind.U);
        upperCodes.Add(System.Convert.ToByte('U'), FamilyKind.U);
        lowerCodes.Add(System.Convert.ToByte('v'), FamilyKind.V);
        upperCodes.Add(System.Convert.ToByte('V'), FamilyKind.V);
        upperCodes.Add(System.Convert.ToByte('W'), FamilyKind.W);
        lowerCodes.Add(System.Convert.ToByte('x'), FamilyKind.X);
        upperCodes.Add(System.Convert.ToByte('X'), FamilyKind.X);
        lowerCodes.Add(System.Convert.ToByte('y'), FamilyKind.Y);
        upperCodes.Add(System.Convert.ToByte('Y'), FamilyKind.Y);
        upperCodes.Add(System.Convert.ToByte('Z'), FamilyKind.Z);
    }
    /// <summary>
    /// Any item that is not a ConcreteToken gives false with a null chunk; otherwise the token's
    /// Accept decides the result.
    /// </summary>
    public override bool TryExtract(IHasFlag item, out DataChunk3 chunk) {
        ConcreteToken token = item as ConcreteToken;
        if (token == null) {
            chunk = null;
            return false;
        }
        return token.Accept(this, out chunk);
    }
    /// <summary>
    /// True if the byte is a key in either dictionary; e.g. 'D' gives true, 'd' gives false.
    /// </summary>
    internal bool ContainsLetter(byte code) {
        return lowerCodes.ContainsKey(code) || upperCodes.ContainsKey(code);
    }
    /// <summary>
    /// The lowercase table is checked first and sets the flag true; an uppercase hit sets it false.
    /// E.g. data starting with 'q' gives Q/true, 'D' gives D/false, 'd' gives None/false. data must
    /// be non-null because its Length is read.
    /// </summary>
    internal DataChunk3 ReadLetterRecord(long position, byte[] data) {
        if (data.Length != 0) {
            FamilyKind kind;
            if (lowerCodes.TryGetValue(data[0], out kind)) {
                return new PayloadBlock(position, data, kind, true);
            }
            if (upperCodes.TryGetValue(data[0], out kind)) {
                return new PayloadBlock(position, data, kind, false);
            }
        }
        // Reached for an empty array or an unknown first byte; the whole data is still kept in the
        // block.
        return new PayloadBlock(position, data, FamilyKind.None, false);
    }
}
