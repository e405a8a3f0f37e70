internal sealed class ClosureBuilder : PassBase {
    /// <summary>
    /// Closes the symbol set over dependencies, with symbol zero always included.
    /// </summary>
    public override void ExpandDependencies() {
        FileSource2 rawFont = (FileSource2)source;
        if (!rawFont.Symbols().Contains((AccessFlag)ValueWrapper.Zero))
            rawFont.Symbols().Add((AccessFlag)ValueWrapper.Zero);
        SymbolSet dependencies = new SymbolSet();
        SymbolSet pending = new SymbolSet();
        // New dependencies go into pending rather than straight into the set being iterated. This
        // avoids changing that set during the foreach, so the passes repeat until no new dependency
        // is found.
        do {
            pending.Clear();
            foreach (AccessFlag flag in rawFont.Symbols()) {
                dependencies.Clear();
                ((FontProvider)rawFont.Symbols()).CollectDependencies(flag, dependencies);
                if (dependencies.Count() > 0) {
                    foreach (AccessFlag dependency in dependencies) {
                        if (!rawFont.Symbols().Contains(dependency) && !pending.Contains(dependency))
                            pending.Add(dependency);
                    }
                }
            }
            foreach (AccessFlag dependency in pending) {
                if (!rawFont.Symbols().Contains(dependency))
                    rawFont.Symbols().Add(dependency);
            }
        } while (pending.Count() > 0);
        base.ExpandDependencies();
    }
}
