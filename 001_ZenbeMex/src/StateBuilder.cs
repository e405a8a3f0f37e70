/// <summary>
/// Sets up a fixed parameter set for the base codec and creates its field handles and states. The
/// constructor decodes A, B and Order from hex strings in the string table, fixes the cofactor at
/// one and the coordinate system at 2, and makes a state holder with no coordinates. Handles are
/// FieldElement7 values over seven-word arrays. CombineStates copies the x and y words of a run of
/// states into one flat table held by a StateSnapshot.
/// </summary>
internal sealed class StateBuilder : CurveCodecBase {
    protected readonly CurvePoint7 StateHolder;
    public StateBuilder() : base(DefaultHandle, true) {
        StateHolder = new CurvePoint7(this, null, null);
        A = CreateHandle(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245975429))));
        B = CreateHandle(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245975366))));
        Order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245975303)));
        Cofactor = BigNumber2.One;
        CoordinateSystem = 2;
    }
    public static readonly BigNumber2 DefaultHandle = FieldElement7.Q;
    private static readonly IFieldElement[] UnitHandles = new IFieldElement[]{new FieldElement7(BigNumber2.One)};
    /// <summary>
    /// Returns a new instance, so the constructor's setup runs again rather than state being
    /// copied.
    /// </summary>
    protected override CurveContext CloneEmpty() {
        return new StateBuilder();
    }
    /// <summary>
    /// True for mode 2 only, the same value the constructor gives CoordinateSystem.
    /// </summary>
    public override bool IsTwoMode(int mode) {
        if (mode == 2) {
            return true;
        }
        return false;
    }
    public BigNumber2 GetDefaultHandle() {
        return DefaultHandle;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override TreeNode4 GetState() {
        return StateHolder;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHandleSize() {
        return DefaultHandle.GetBitLength();
    }
    public override IFieldElement CreateHandle(BigNumber2 value) {
        return new FieldElement7(value);
    }
    protected internal override TreeNode4 CreateStateFromHandles(IFieldElement x, IFieldElement y) {
        return new CurvePoint7(this, x, y);
    }
    protected internal override TreeNode4 CreateStateFromHandlesArray(IFieldElement x, IFieldElement y, IFieldElement[] extra) {
        return new CurvePoint7(this, x, y, extra);
    }
    public override ColorPack CombineStates(TreeNode4[] points, int offset, int count) {
        // Fourteen words per state, x then y, e.g. count 3 gives a 42-word table with state i's x
        // at 14*i and its y at 14*i+7. The casts require FieldElement7 coordinates.
        uint[] table = new uint[count * 7 * 2];
        int position = 0;
        for (int i = 0; i < count; i++) {
            TreeNode4 point = points[offset + i];
            WordArray7.Copy(((FieldElement7)point.GetRawX()).Value, 0, table, position);
            position += 7;
            WordArray7.Copy(((FieldElement7)point.GetRawY()).Value, 0, table, position);
            position += 7;
        }
        return new StateBuilder.StateSnapshot(this, table, count);
    }
    public override IFieldElement CreateHandleFromData(RandomSource random) {
        uint[] words = WordArray7.Create();
        FieldMath7.RandomElement(random, words);
        return new FieldElement7(words);
    }
    public override IFieldElement CreateHandleFromBytes(RandomSource random) {
        uint[] words = WordArray7.Create();
        FieldMath7.RandomNonZeroElement(random, words);
        return new FieldElement7(words);
    }
    private sealed class StateSnapshot : PackedBase {
        private readonly StateBuilder curve;
        private readonly uint[] table;
        private readonly int count;
        internal StateSnapshot(StateBuilder curve, uint[] table, int count) {
            this.curve = curve;
            this.table = table;
            this.count = count;
        }
    }
}
