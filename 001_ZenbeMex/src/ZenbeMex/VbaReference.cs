namespace ZenbeMex {
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Base class for the four reference kinds. Each subclass reads and writes its own record body
    /// after the shared library id.
    /// </summary>
    public abstract class VbaReference {
        /// <summary>
        /// Writes this reference to the specified record stream.
        /// </summary>
        internal abstract void Write(mla stream);

        /// <summary>
        /// Reads the data of this reference from the specified records.
        /// </summary>
        internal abstract void Read(hvq records);

        public abstract VbaReferenceType Type { get; }

        public abstract string LibId { get; }

        internal VbaReference(string libId) {
            this._libId = libId;
        }

        /// <summary>
        /// Creates a shallow copy of this reference.
        /// </summary>
        internal VbaReference Clone() {
            // This is a shallow copy: the library id string and any reference-typed fields of
            // subclasses are shared with the original.
            return (VbaReference)base.MemberwiseClone();
        }

        /// <summary>
        /// Reads a reference from the specified records.
        /// </summary>
        internal static VbaReference ReadReference(hvq records) {
            // REFERENCE Record (OVBA 2.3.4.2.2),
            // REFERENCE ORIGINAL Record (OVBA 2.3.4.2.2.2),
            // REFERENCE CONTROL Record (OVBA 2.3.4.2.2.3),
            // REFERENCE REGISTERED Record (OVBA 2.3.4.2.2.4), and
            // REFERENCE PROJECT Record (OVBA 2.3.4.2.2.5).
            string value = records.bkcq(0x0016, 62);
            // The type word that follows the name record selects which subclass parses the rest of
            // the record.
            VbaReferenceType type = (VbaReferenceType) records.bkct();
            VbaReference reference = CreateReference(type, value);
            reference.Read(records);
            return reference;
        }

        private static VbaReference CreateReference(VbaReferenceType type, string libId) {
            switch (type) {
                case VbaReferenceType.Registered:
                    return new fpu(libId);
                case VbaReferenceType.Project:
                    return new dgo(libId);
                case VbaReferenceType.Original:
                    return new axy(libId);
                case VbaReferenceType.Control:
                    return new osq(libId);
                default:
                    // Unknown type ids throw here. While a project is being loaded, that exception
                    // is swallowed by the constructor and stops reading references and modules.
                    throw new ArgumentOutOfRangeException(string.Format(gbb.bbxh(999133607), type));
            }
        }

        /// <summary>
        /// Gets the library identifier.
        /// </summary>
        internal string GetLibId() {
            return this._libId;
        }

        /// <summary>
        /// The identifier of the type library or project.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _libId;
    }
}
