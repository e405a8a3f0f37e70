/// <summary>
/// Scanner rules that look up characters in XmlEntityTable.Instance, ignore case, and reject some
/// codes.
/// </summary>
internal sealed class ScanRules : ScannerBase {
    protected override ParameterTable CreateToken(char character) {
        return XmlEntityTable.Instance;
    }
    protected override bool IsIgnoringCase() {
        return true;
    }
    protected override bool IsValidChar() {
        if (rfv()) {
            return false;
        }
        if (rfs()) {
            return false;
        }
        int a = rfu();
        // The unsigned subtraction is true only for 65534 and 65535; with 0, three codes are
        // rejected.
        if (a == 0 || (uint)(a - 65534) <= 1u) {
            return false;
        }
        return true;
    }
    protected override int ReadCurrent() {
        return rfu();
    }
}
