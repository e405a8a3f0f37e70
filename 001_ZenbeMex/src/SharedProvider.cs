internal sealed partial class SharedProvider : IFieldBuilder {
    /// <summary>
    /// The constructor is private, so Instance is the only object of this type.
    /// </summary>
    private SharedProvider() {
    }
    /// <summary>
    /// Static initializers run in textual order, so all four keys are decoded from the string table
    /// before Instance is constructed.
    /// </summary>
    private static readonly string FirstKey = TextUtil.Decode(StringTable2.Lookup(-2076733282));
    private static readonly string SecondKey = TextUtil.Decode(StringTable2.Lookup(-2076733304));
    private static readonly string ThirdKey = TextUtil.Decode(StringTable2.Lookup(-2076733264));
    private static readonly string FourthKey = TextUtil.Decode(StringTable2.Lookup(-2076733277));
    /// <summary>
    /// Instance is exposed as IFieldBuilder, so callers see only that interface.
    /// </summary>
    internal static readonly IFieldBuilder Instance = new SharedProvider();
    /// <summary>
    /// Pairs an object comparer with an argument; both are fixed at construction.
    /// </summary>
    private sealed class SortContext {
        private readonly SharedProvider.ObjectComparer comparer;
        private readonly Argument2 argument;
        internal SortContext(SharedProvider.ObjectComparer comparer, Argument2 argument) {
            this.comparer = comparer;
            this.argument = argument;
        }
    }
    private sealed partial class ObjectComparer : System.Collections.Generic.IComparer<object> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly SharedProvider.ObjectComparer.ComparerOptions options;
        /// <summary>
        /// Keeps the index and sort direction together in one ComparerOptions record.
        /// </summary>
        internal ObjectComparer(PackageIndex index, bool descending) {
            options = new SharedProvider.ObjectComparer.ComparerOptions(index, descending);
        }
        internal sealed class ComparerOptions {
            private readonly PackageIndex index;
            private readonly bool descending;
            /// <summary>
            /// The constructor does not set next, so each new options record starts with next null.
            /// </summary>
            private SharedProvider.ObjectComparer.ComparerOptions next;
            internal ComparerOptions(PackageIndex index, bool descending) {
                this.index = index;
                this.descending = descending;
            }
        }
    }
    private sealed partial class ProviderWrapper : ITypedValue, ITypeInfo {
        /// <summary>
        /// Wraps one data node together with the sort context passed in with it.
        /// </summary>
        private readonly IDataNode node;
        private readonly SharedProvider.SortContext context;
        internal ProviderWrapper(IDataNode node, SharedProvider.SortContext context) {
            this.node = node;
            this.context = context;
        }
    }
}
