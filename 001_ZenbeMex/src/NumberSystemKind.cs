/// <summary>
/// Twelve fixed instances, each pairing a StringTable label with a value from 1 to 12, choose which
/// shared CipherBase a new HandlerBinding uses. CreateHandler groups values 1, 2, 7, 10 onto
/// TransformConfig, 3, 4, 8, 11 onto CodingTables and 5, 6, 9, 12 onto SecondHandler, each held as
/// one static instance in a nested holder class, so every binding of a group shares that object.
/// </summary>
internal sealed class NumberSystemKind : ICipherParameters2 {
    public static NumberSystemKind Variant01 = new NumberSystemKind(StringTable.cgza(1246111901), 1);
    public static NumberSystemKind Variant02 = new NumberSystemKind(StringTable.cgza(1246111884), 2);
    public static NumberSystemKind Variant03 = new NumberSystemKind(StringTable.cgza(1246111859), 3);
    public static NumberSystemKind Variant04 = new NumberSystemKind(StringTable.cgza(1246111842), 4);
    public static NumberSystemKind Variant05 = new NumberSystemKind(StringTable.cgza(1246111825), 5);
    public static NumberSystemKind Variant06 = new NumberSystemKind(StringTable.cgza(1246111808), 6);
    public static NumberSystemKind Variant07 = new NumberSystemKind(StringTable.cgza(1246111799), 7);
    public static NumberSystemKind Variant08 = new NumberSystemKind(StringTable.cgza(1246111783), 8);
    public static NumberSystemKind Variant09 = new NumberSystemKind(StringTable.cgza(1246111767), 9);
    public static NumberSystemKind Variant10 = new NumberSystemKind(StringTable.cgza(1246111751), 10);
    public static NumberSystemKind Variant11 = new NumberSystemKind(StringTable.cgza(1246113780), 11);
    public static NumberSystemKind Variant12 = new NumberSystemKind(StringTable.cgza(1246113753), 12);

    private string label;
    private int value;

    private NumberSystemKind(string label, int value) {
        this.label = label;
        this.value = value;
    }

    public string GetLabel() {
        return label;
    }

    /// <summary>
    /// Each call returns a new HandlerBinding carrying the raw value; the null default arm is not
    /// reached by the twelve instances above, all valued 1 to 12.
    /// </summary>
    internal HandlerBinding CreateHandler() {
        switch (value) {
            case 1:
            case 2:
            case 7:
            case 10:
                return new HandlerBinding(value, FirstHandlerHolder.Instance);
            case 3:
            case 4:
            case 8:
            case 11:
                return new HandlerBinding(value, ThirdHandlerHolder.Instance);
            case 5:
            case 6:
            case 9:
            case 12:
                return new HandlerBinding(value, SecondHandlerHolder.Instance);
            default:
                return null;
        }
    }

    private sealed class FirstHandlerHolder {
        internal static readonly CipherBase Instance = new TransformConfig();
    }

    private sealed class SecondHandlerHolder {
        internal static readonly CipherBase Instance = new SecondHandler();
    }

    /// <summary>
    /// Holder names do not follow group order: ThirdHandlerHolder serves values 3, 4, 8, 11 and
    /// SecondHandlerHolder serves 5, 6, 9, 12.
    /// </summary>
    private sealed class ThirdHandlerHolder {
        internal static readonly CipherBase Instance = new CodingTables();
    }
}
