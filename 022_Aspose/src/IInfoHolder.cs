/// <summary>
/// BlockKind options exposed as a pair of getter and setter overloads.
/// </summary>
internal interface IInfoHolder {
    BlockKind Options();
    void Options(BlockKind value);
}
