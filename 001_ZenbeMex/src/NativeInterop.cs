/*
 * Loads a native library and binds three of its exports as delegates, so native calls can be made
 * through them. Creating a NativeInterop builds its procedure table at once, and that throws if no
 * candidate library loads. The structs give managed shapes to the values these delegates pass by
 * out or ref.
 */
using System;
using System.Security;

internal sealed partial class NativeInterop : IIndexLookup, IDisposable
{
    /// <summary>
    /// This is initialized along with the instance, so construction fails with
    /// NotSupportedException when no library can be loaded.
    /// </summary>
    private ProcedureTable procedures = new ProcedureTable();

    public NativeInterop()
    {
    }

    private static readonly Guid InterfaceId = new Guid(StringTable2.Lookup(-2077911895));

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    private sealed partial class ProcedureTable : IDisposable
    {
        private nint libraryHandle;
        internal LookupDelegate LookupFn;
        internal QueryDelegate QueryFn;
        internal InvokeDelegate InvokeFn;

        internal ProcedureTable() {
            // Candidate library names are tried in order, and the first handle that is not zero is
            // kept. If all five fail, construction throws.
            this.libraryHandle = NativeMethods2.LoadLibrary(StringTable2.Lookup(-2077911604));
            if (this.libraryHandle == IntPtr.Zero) {
                this.libraryHandle = NativeMethods2.LoadLibrary(StringTable2.Lookup(-2077911556));
            }
            if (this.libraryHandle == IntPtr.Zero) {
                this.libraryHandle = NativeMethods2.LoadLibrary(StringTable2.Lookup(-2077911572));
            }
            if (this.libraryHandle == IntPtr.Zero) {
                this.libraryHandle = NativeMethods2.LoadLibrary(StringTable2.Lookup(-2077912036));
            }
            if (this.libraryHandle == IntPtr.Zero) {
                this.libraryHandle = NativeMethods2.LoadLibrary(StringTable2.Lookup(-2077912052));
            }
            if (this.libraryHandle == IntPtr.Zero) {
                throw new NotSupportedException(StringTable2.Lookup(-2077912014));
            }
            this.LookupFn = (LookupDelegate)this.GetProcedure(StringTable2.Lookup(-2077911986), typeof(LookupDelegate));
            // The query export is looked up under a second name when the first lookup gives null.
            this.QueryFn = (QueryDelegate)this.GetProcedure(StringTable2.Lookup(-2077911958), typeof(QueryDelegate)) ?? (QueryDelegate)this.GetProcedure(StringTable2.Lookup(-2077911917), typeof(QueryDelegate));
            this.InvokeFn = (InvokeDelegate)this.GetProcedure(StringTable2.Lookup(-2077911930), typeof(InvokeDelegate));
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On .NET Framework this attribute skips the security stack walk on each call through the
        /// delegate.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        internal delegate NativeResult LookupDelegate(NativeHandle handle, NativeRequest request, out ResultRecord result);

        [SuppressUnmanagedCodeSecurity]
        internal delegate NativeResult InvokeDelegate(NativeHandle handle, ref UShortPair pair);

        [SuppressUnmanagedCodeSecurity]
        internal delegate NativeResult QueryDelegate(NativeHandle handle, out CountedReference reference);
    }

    /// <summary>
    /// Passed by ref to the invoke delegate, so its field order and types must match what the
    /// native side reads.
    /// </summary>
    private struct UShortPair {
        public ushort Major;
        public ushort Minor;

        public UShortPair(ushort major, ushort minor) {
            this.Major = major;
            this.Minor = minor;
        }
    }

    private struct HandlePair
    {
        public NativeInterop.NativePrimary Primary;
        public NativeInterop.NativeSecondary Secondary;
    }

    /// <summary>
    /// Filled by the lookup delegate as an out value. It nests a DescriptorRecord and a version
    /// pair, so changing either struct also changes this layout.
    /// </summary>
    private struct ResultRecord
    {
        public NativeInterop.NativeSource Source;

        public NativeInterop.NativeHeader Target;

        public short Flags;

        public NativeInterop.DescriptorRecord Header;

        public NativeInterop.UShortPair Version;
    }

    private struct CountedReference
    {
        public int Count;

        public NativeInterop.DescriptorRecord Reference;
    }

    private struct DescriptorRecord
    {
        public NativeInterop.NativeDescriptor Owner;
        public byte Tag;
        public byte Kind;
        public short Width;
        public short Height;
        public short Depth;
        public short Stride;
    }
}
