internal sealed partial class SignatureBuilder
{
    private readonly TypeBinder binder;

    internal SignatureBuilder(TypeBinder binder)
    {
        this.binder = binder;
    }

    /// <summary>
    /// Joins every signature part with a separator from the resource table, encodes the text as
    /// UTF-8 and hashes it with SHA-512, so the result is always 64 bytes. Order matters: the same
    /// parts in a different order give a different hash.
    /// </summary>
    public byte[] ComputeChecksum()
    {
        return new global::System.Security.Cryptography.SHA512Managed().ComputeHash(global::System.Text.Encoding.UTF8.GetBytes(global::System.String.Join(ResourceStrings2.GetString(-923330412), (global::System.Collections.Generic.IEnumerable<string>)EnumerateSignatureParts())));
    }

    /// <summary>
    /// Returns a lazy sequence, so nothing is enumerated until the caller iterates, and String.Join
    /// in ComputeChecksum iterates it once. State -2 marks an enumerable that has not yet handed
    /// out an enumerator.
    /// </summary>
    internal global::System.Collections.Generic.IEnumerable<string> EnumerateSignatureParts()
    {
        SignatureEnumerator enumerator = new SignatureEnumerator(-2);
        enumerator.owner = this;
        return enumerator;
    }

    [global::System.Serializable]
    private sealed class SignatureSelectors
    {
        public static readonly SignatureSelectors Instance = new SignatureSelectors();
        public static Converter2<global::System.Collections.Generic.KeyValuePair<global::System.Type, int>, string> typeNameSelector;
        public static Converter2<global::System.Collections.Generic.KeyValuePair<global::System.Reflection.PropertyInfo, int>, string> propertyNameSelector;
        public static Converter2<global::System.Collections.Generic.KeyValuePair<global::System.Reflection.FieldInfo, int>, string> fieldNameSelector;

        internal string GetTypeName(global::System.Collections.Generic.KeyValuePair<global::System.Type, int> pair)
        {
            return pair.Key.FullName;
        }

        internal string GetPropertyName(global::System.Collections.Generic.KeyValuePair<global::System.Reflection.PropertyInfo, int> pair)
        {
            return pair.Key.Name;
        }

        internal string GetFieldName(global::System.Collections.Generic.KeyValuePair<global::System.Reflection.FieldInfo, int> pair)
        {
            return pair.Key.Name;
        }
    }

    private sealed partial class SignatureEnumerator : global::System.Collections.Generic.IEnumerable<string>, global::System.Collections.IEnumerable, global::System.Collections.Generic.IEnumerator<string>, global::System.IDisposable, global::System.Collections.IEnumerator
    {
        /// <summary>
        /// Position in the sequence: -2 before the first GetEnumerator, 0 once it has been handed
        /// out, -1 after an outer enumerator is released, and -3, -5 or -7 after an inner one is
        /// released.
        /// </summary>
        private int state;
        private string current;
        /// <summary>
        /// The thread that created the instance; only this thread may reuse the object as its first
        /// enumerator.
        /// </summary>
        private int initialThreadId;
        public SignatureBuilder owner;
        /// <summary>
        /// These fields track the loops over type metadata, type indices, property registrations,
        /// properties, bindings, fields and a type-to-type map, and they are kept as fields so the
        /// Release methods below can dispose them.
        /// </summary>
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Type, ObjectMetadata>> metadataEnumerator;
        private global::System.Collections.Generic.KeyValuePair<global::System.Type, ObjectMetadata> currentMetadata;
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Type, int>> typeIndexEnumerator;
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Type, PropertyRegistration>> registrationEnumerator;
        private global::System.Collections.Generic.KeyValuePair<global::System.Type, PropertyRegistration> currentRegistration;
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Reflection.PropertyInfo, int>> propertyEnumerator;
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Type, Binding3>> bindingEnumerator;
        private global::System.Collections.Generic.KeyValuePair<global::System.Type, Binding3> currentBinding;
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Reflection.FieldInfo, int>> fieldEnumerator;
        private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.Type, global::System.Type>> typeMapEnumerator;

        [global::System.Diagnostics.DebuggerHidden]
        public SignatureEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = global::System.Environment.CurrentManagedThreadId;
        }

        private void ReleaseMetadataEnumerator()
        {
            // Each Release method sets the state before disposing, so the state is already updated
            // even if Dispose throws, and a null enumerator field is skipped.
            this.state = -1;
            if (this.metadataEnumerator == null)
                return;
            this.metadataEnumerator.Dispose();
        }

        private void ReleaseTypeIndexEnumerator()
        {
            // Falls back to -3 rather than -1, so the state still differs from the -1 set by the
            // metadata, registration, binding and type map releases.
            this.state = -3;
            if (this.typeIndexEnumerator == null)
                return;
            this.typeIndexEnumerator.Dispose();
        }

        private void ReleaseRegistrationEnumerator()
        {
            this.state = -1;
            if (this.registrationEnumerator == null)
                return;
            this.registrationEnumerator.Dispose();
        }

        private void ReleasePropertyEnumerator()
        {
            this.state = -5;
            if (this.propertyEnumerator == null)
                return;
            this.propertyEnumerator.Dispose();
        }

        private void ReleaseBindingEnumerator()
        {
            this.state = -1;
            if (this.bindingEnumerator == null)
                return;
            this.bindingEnumerator.Dispose();
        }

        private void ReleaseFieldEnumerator()
        {
            this.state = -7;
            if (this.fieldEnumerator == null)
                return;
            this.fieldEnumerator.Dispose();
        }

        private void ReleaseTypeMapEnumerator()
        {
            this.state = -1;
            if (this.typeMapEnumerator == null)
                return;
            this.typeMapEnumerator.Dispose();
        }

        string global::System.Collections.Generic.IEnumerator<string>.Current
        {
            [global::System.Diagnostics.DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [global::System.Diagnostics.DebuggerHidden]
        void global::System.Collections.IEnumerator.Reset()
        {
            // The sequence cannot be rewound; call EnumerateSignatureParts again to get a fresh
            // pass.
            throw new global::System.NotSupportedException();
        }

        object global::System.Collections.IEnumerator.Current
        {
            [global::System.Diagnostics.DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [global::System.Diagnostics.DebuggerHidden]
        global::System.Collections.Generic.IEnumerator<string> global::System.Collections.Generic.IEnumerable<string>.GetEnumerator()
        {
            SignatureEnumerator enumerator;
            // The first request on the creating thread reuses this object. Any later request, or
            // one from another thread, gets a new instance with state 0 that shares the same
            // owner, so two foreach loops over one sequence never share a position. Example:
            // calling GetEnumerator twice returns this object, then a copy.
            if (this.state == -2 && this.initialThreadId == global::System.Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new SignatureEnumerator(0);
                enumerator.owner = this.owner;
            }
            return enumerator;
        }

        [global::System.Diagnostics.DebuggerHidden]
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic callers receive the same object as the generic GetEnumerator would
            // return.
            return ((global::System.Collections.Generic.IEnumerable<string>)this).GetEnumerator();
        }
    }
}
