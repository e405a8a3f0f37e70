/*
 * Holds the mutable state of one record cursor. The fields are public and hidden from the
 * debugger. State decides whether CachedBinding is current. Bound makes GetBinding return the
 * cached descriptor, and any other state defers to Source.dlql. Because this is a struct, a copy
 * carries its own State and CachedBinding, so changes made through one copy are not seen through
 * another.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex
{
    /// <summary>
    /// Auto layout lets the runtime reorder these fields, so the struct has no fixed memory layout.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct RecordCursor
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IEnumerator Enumerator;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IContentSource Content;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsInitialized;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RecordSource Source;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsDone;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Descriptor2 CurrentBinding;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Depth;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool HasPendingNode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsExpanded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RecordKind2 Kind;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Offset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string SourceName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RecordDetail Detail;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public StateKind State;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Descriptor2 CachedBinding;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ContentId? ContentId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsLoaded;

        /// <summary>
        /// CachedBinding is kept, but GetBinding stops returning it until the state is Bound again.
        /// </summary>
        public void ClearState()
        {
            State = StateKind.None;
        }

        public void ClearKindAndState()
        {
            Kind = RecordKind2.None;
            State = StateKind.None;
        }

        /// <summary>
        /// Only the source, its name, Kind and State are cleared; Enumerator, CachedBinding and the
        /// other fields keep their values.
        /// </summary>
        public void ResetAll()
        {
            Source = null;
            SourceName = null;
            Kind = RecordKind2.None;
            State = StateKind.None;
        }

        public Descriptor2 GetBinding()
        {
            if (State == StateKind.Bound)
                return CachedBinding;

            // Falls through to Source, so a cursor that is not Bound and has a null Source (as
            // after ResetAll) throws NullReferenceException.
            return Source.dlql();
        }

        public Descriptor2 ResolveBinding(Type type, ConvertContext state)
        {
            // A null CachedBinding compares as null against the type, so a lookup runs when
            // nothing is cached or the cached descriptor's fkqb differs. For example, a descriptor
            // cached for int that is asked for string is replaced, and one asked for int again is
            // reused.
            if (CachedBinding?.fkqb != type)
            {
                Descriptor2 cm = state.awrh(type, true, true, false, true);
                // Prefers the descriptor returned by elci and keeps cm itself when that is null.
                CachedBinding = cm.elci() ?? cm;
            }

            State = StateKind.Bound;

            return CachedBinding;
        }

        public ElementHandle BindTo(Descriptor2 cm)
        {
            CachedBinding = cm;
            State = StateKind.Bound;

            return cm.fkqc;
        }

        /// <summary>
        /// Marks the cursor Bound without checking CachedBinding, so a null cache throws here.
        /// </summary>
        public ElementHandle GetTarget()
        {
            State = StateKind.Bound;

            return CachedBinding.fkqc;
        }

        public void SetEnabled(bool result)
        {
            // Passing true sets None and false sets Disabled; either way a Bound state is dropped,
            // so the next GetBinding goes to Source.
            State = result ? StateKind.None : StateKind.Disabled;
        }
    }
}
