/*
 * Holds a VBA project's settings, references and modules, and converts them to and from a compound
 * storage. The internal constructor copies one stream out of the given storage and reads its
 * records in a fixed order: version, locale ids, code page, name, constants, help data,
 * references, then modules. It then pulls quoted values from the project text stream. GetStorage
 * runs the reverse path and caches the storage it builds, with WriteDirStream writing records in
 * the same order the constructor reads them. Setting Name and removing references call
 * InvalidateStorage, which drops the cache and the signature hash so the next GetStorage rebuilds.
 */
namespace ZenbeMex {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;

    /// <summary>
    /// The originalStorage field doubles as a cache: storage handed to the internal constructor is
    /// returned as is by GetStorage until something invalidates it.
    /// </summary>
    public class VbaProject {
        /// <summary>
        /// Initializes a new instance of the VbaProject class.
        /// </summary>
        public VbaProject() {
            // Defaults for a new, empty project; originalStorage stays null so the first
            // GetStorage call builds fresh storage from these values.
            this.name = gbb.bbxh(999133475);
            this.version = 1;
            this.codePage = 1251;
            this.lcid = 1033;
            this.lcidInvoke = 1033;
            this.cookie = 1;
            this.reserved3 = 1;
            this.constants = string.Empty;
            this.originalStorage = null;
            // A new project always starts with exactly one module, of the document type.
            VbaModule module = new VbaModule(gbb.bbxh(999133661));
            module.Type = VbaModuleType.DocumentModule;
            this.Modules.Add(module);
        }

        /// <summary>
        /// Initializes a new instance of the VbaProject class from the specified storage.
        /// </summary>
        internal VbaProject(ahx storage) {
            this.originalStorage = storage;
            try {
                // The record stream is copied into a MemoryStream and rewound to position 0 so the
                // record reader starts at the first record.
                Stream vbaProjectData = storage.vnq(gbb.bbxh(999133743)).vno(gbb.bbxh(998674591));
                Stream ms = new MemoryStream();
                kmf.bwda(vbaProjectData, ms);
                ms.Position = 0;
                this.records = new hvq(new BinaryReader(ms));
                // Record ids 1, 2 and 20 are the same ids WriteDirStream writes as 0x0001, 0x0002
                // and 0x0014, read here in the same order.
                this.version = this.records.bkcq(1);
                this.lcid = this.records.bkcq(2);
                this.lcidInvoke = this.records.bkcq(20);
                this.codePage = this.records.bkcr(3);
                // The code-page encoding is passed to the record reader before the string records
                // that follow; ReadProjectStream later calls the parameterless overload and
                // decodes with the Encoding it returns.
                this.records.bkcq(Encoding.GetEncoding(this.codePage));
                this.name = this.records.bkcs(4);
                // The pair 5 and 64 matches the writer's 0x0005 and 0x0040 records.
                this.constants = this.records.bkcq(5, 64);
                this.helpFile1 = this.records.bkcs(6);
                // bkcv() is compared with a record id to pick the branch: id 73 is read when it is
                // next, otherwise id 61 is expected, which is 0x003D, the id WriteDirStream
                // writes.
                if (this.records.bkcv() == 73) {
                    this.helpFile2 = this.records.bkcs(73);
                } else {
                    this.helpFile2 = this.records.bkcs(61);
                }
                this.helpContextId = this.records.bkcq(7);
                this.libFlags = this.records.bkcq(8);
                // Record 9 is read piecewise, matching the writer's id 9, size 4, cookie and
                // reserved3 sequence.
                this.records.bkct(9);
                this.cookie = this.records.bkcu();
                this.reserved3 = this.records.bkct();
                // Record 12 is optional on read; when absent, constantsUnicode stays null.
                if (this.records.bkcv() == 12) {
                    this.constantsUnicode = this.records.bkcq(12, 60);
                }
                // Each pass reads one reference until record 15 (0x000F, the module count id)
                // comes next.
                while (this.records.bkcv() != 15) {
                    this.References.Add(VbaReference.ReadReference(this.records));
                }
                int count = this.records.bkcr(15);
                this.records.bkcv(8);
                for (int i = 0; i < count; i++) {
                    VbaModule module = VbaModule.cxns(this.records, storage);
                    // Modules that come back null are skipped, so Modules.Count can end up lower
                    // than count.
                    if (null != module) {
                        this.Modules.cxny(module);
                    }
                }
                this.ReadProjectStream();
            } catch {
                return;
            }
        }

        /// <summary>
        /// Gets or sets the name of this Project.
        /// </summary>
        public string Name {
            get {
                return this.name;
            }
            // Renaming clears the cached storage and the signature hash, so IsSigned turns false.
            set {
                this.name = value;
                this.InvalidateStorage();
            }
        }

        /// <summary>
        /// Gets the collection of VBA modules in this Project.
        /// </summary>
        public VbaModuleCollection Modules {
            get {
                if (null == this.modules) {
                    this.modules = new VbaModuleCollection(this);
                }
                return this.modules;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VbaModuleCollection modules;

        /// <summary>
        /// Gets the code page of this Project.
        /// </summary>
        public int CodePage {
            get { return this.codePage; }
        }

        /// <summary>
        /// Creates a copy of this Project.
        /// </summary>
        public VbaProject Clone() {
            // MemberwiseClone shares originalStorage, signHash, records and all strings with this
            // project. Only the module and reference collections and the original-lines list are
            // replaced.
            VbaProject project = (VbaProject)base.MemberwiseClone();
            project.modules = this.Modules.cxny(project);
            project.references = this.References.Clone();
            if (null != this.originalLines) {
                // A non-null but empty list stays an empty list in the clone rather than becoming
                // null.
                project.originalLines = new List<string>();
                foreach (var item in this.originalLines) {
                    project.AddOriginalLine(item);
                }
            }
            return project;
        }

        /// <summary>
        /// Gets a value indicating whether this Project is digitally signed.
        /// </summary>
        public bool IsSigned {
            // True only while a hash is stored; InvalidateStorage sets it back to null.
            get { return this.signHash != null; }
        }

        /// <summary>
        /// Gets the References of this Project.
        /// </summary>
        public VbaReferenceCollection References {
            get {
                if (null == this.references) {
                    this.references = new VbaReferenceCollection(this);
                }
                return this.references;
            }
        }

        internal byte[] GetSignHash() {
            return this.signHash;
        }

        internal void SetSignHash(byte[] value) {
            this.signHash = value;
        }

        internal IList<string> GetOriginalLines() {
            return this.originalLines;
        }

        internal void SetOriginalLines(IList<string> value) {
            this.originalLines = value;
        }

        /// <summary>
        /// Creates the list on first use, so a project that never received lines returns null from
        /// GetOriginalLines.
        /// </summary>
        internal void AddOriginalLine(string line) {
            if (null == this.originalLines) {
                this.originalLines = new List<string>();
            }
            this.originalLines.Add(line);
        }

        internal int GetVersion() {
            return this.version;
        }

        internal int GetLcid() {
            return this.lcid;
        }

        internal int GetLcidInvoke() {
            return this.lcidInvoke;
        }

        internal string GetConstants() {
            return this.constants;
        }

        internal string GetHelpFile1() {
            return this.helpFile1;
        }

        internal string GetHelpFile2() {
            return this.helpFile2;
        }

        internal int GetHelpContextId() {
            return this.helpContextId;
        }

        internal int GetLibFlags() {
            return this.libFlags;
        }

        internal uint GetCookie() {
            return this.cookie;
        }

        internal ushort GetReserved3() {
            return this.reserved3;
        }

        internal string GetConstantsUnicode() {
            return this.constantsUnicode;
        }

        /// <summary>
        /// Called on every edit so a stale storage or signature is never returned or reported.
        /// </summary>
        internal void InvalidateStorage() {
            this.originalStorage = null;
            this.signHash = null;
        }

        /// <summary>
        /// The root receives a child storage and the project text stream. The child receives the
        /// record stream, a fixed seven-byte stream, and one stream per module named after the
        /// module.
        /// </summary>
        internal ahx GetStorage() {
            if (null != this.originalStorage) {
                return this.originalStorage;
            }
            this.originalStorage = new ahx();
            this.originalStorage.vnm(gbb.bbxh(999133743), new ahx());
            this.originalStorage.vnm(gbb.bbxh(999133733), this.CreateProjectStream());
            ahx projectStorage = this.originalStorage.vnq(gbb.bbxh(999133743));
            MemoryStream projectStream = new MemoryStream();
            this.WriteDirStream(projectStream);
            // Rewound after WriteDirStream so readers of the stored stream start at its first
            // byte.
            projectStream.Position = 0;
            projectStorage.vnm(gbb.bbxh(998674591), projectStream);
            projectStorage.vnm(gbb.bbxh(999133634), CreateVbaProjectStream());
            foreach (VbaModule module in this.Modules) {
                MemoryStream ms = new MemoryStream();
                // Source rejected by olm.coru becomes an empty stream; otherwise it is encoded
                // with the project's code page before kmf.bwdb writes it into ms.
                MemoryStream source = olm.coru(module.SourceCode) ? new MemoryStream(Encoding.GetEncoding(this.codePage).GetBytes(module.SourceCode)) : new MemoryStream();
                kmf.bwdb(source, ms);
                projectStorage.vnm(module.Name, ms);
            }

            return this.originalStorage;
        }

        private void ReadProjectStream() {
            // The four values are kept only so CreateProjectStream can write them back. A missing
            // key yields string.Empty.
            MemoryStream ms = this.originalStorage.vno(gbb.bbxh(999133733));
            string s = this.records.bkcq().GetString(ms.ToArray());
            this.cgiNameValue = this.GetQuotedValue(s, gbb.bbxh(999133687));
            this.vbaModuleNameValue = this.GetQuotedValue(s, gbb.bbxh(999133678));
            this.unknownValue3 = this.GetQuotedValue(s, gbb.bbxh(999133668));
            this.unknownValue4 = this.GetQuotedValue(s, gbb.bbxh(999133586));
            return;
        }

        /// <summary>
        /// Returns the text between the first pair of double quotes after the token. Empty is
        /// returned when the token is missing or a quote is not found. For example, for the text
        /// ab="pelvilia" the result is pelvilia.
        /// </summary>
        private string GetQuotedValue(string lines, string name) {
            string token = name + gbb.bbxh(998360225);
            int index1 = lines.IndexOf(token);
            if (-1 == index1) {
                return string.Empty;
            }
            // IndexOf returns -1 when no quote exists, so index2 becomes 0 and fails the test
            // below. Tracing x="ab" with token at 0: the quote at 2 gives index2 3, the closing
            // quote gives index3 5, and the result is Substring(3, 2).
            int index2 = lines.IndexOf('"', index1) + 1;
            int index3 = lines.IndexOf('"', index2);
            if ((index2 > 0) && (index3 > 0)) {
                return lines.Substring(index2, index3 - index2);
            }
            return string.Empty;
        }

        /// <summary>
        /// Lines are written in a fixed order: the first quoted value, one unquoted line per module
        /// keyed by its type, the name, a constant pair, then the three remaining quoted values.
        /// The whole text is encoded with the project's code page.
        /// </summary>
        private MemoryStream CreateProjectStream() {
            StringBuilder sb = new StringBuilder();
            AppendProperty(sb, gbb.bbxh(999133687), this.cgiNameValue, true);
            foreach (VbaModule module in this.Modules) {
                AppendProperty(sb, VbaModule.cxns(module.Type), module.Name, false);
            }
            AppendProperty(sb, gbb.bbxh(998711863), this.name, true);
            AppendProperty(sb, gbb.bbxh(999133577), gbb.bbxh(999133623), true);
            AppendProperty(sb, gbb.bbxh(999133678), this.vbaModuleNameValue, true);
            AppendProperty(sb, gbb.bbxh(999133668), this.unknownValue3, true);
            AppendProperty(sb, gbb.bbxh(999133586), this.unknownValue4, true);
            byte[] bytes = Encoding.GetEncoding(this.codePage).GetBytes(sb.ToString());
            MemoryStream ms = new MemoryStream(bytes);
            return ms;
        }

        /// <summary>
        /// For name A, value B and quote true, this appends A="B" followed by the terminator
        /// string. Values rejected by olm.coru omit the whole line.
        /// </summary>
        private static void AppendProperty(StringBuilder sb, string name, string value, bool quote) {
            if (!olm.coru(value)) return;
            sb.Append(name);
            sb.Append('=');
            if (quote) {
                sb.Append('"');
            }
            sb.Append(value);
            if (quote) {
                sb.Append('"');
            }
            sb.Append(gbb.bbxh(998755148));
        }

        /// <summary>
        /// Produces the same bytes, CC 61 FF FF 00 00 00, on every call regardless of project
        /// state.
        /// </summary>
        private static MemoryStream CreateVbaProjectStream() {
            MemoryStream ms = new MemoryStream();
            // LE-WORD = &H61CC (unknown).
            ms.WriteByte(0xCC);
            ms.WriteByte(0x61);
            // LE-WORD = 0xFFFF (unknown).
            ms.WriteByte(0xFF);
            ms.WriteByte(0xFF);
            // Zero padding.
            ms.WriteByte(0);
            ms.WriteByte(0);
            ms.WriteByte(0);
            return ms;
        }

        private void WriteDirStream(Stream value) {
            // Records are written to a temporary memory stream first and copied into value only
            // once all of them are complete.
            BinaryWriter bw = new BinaryWriter(new System.IO.MemoryStream());
            mla stream = new mla(bw, Encoding.GetEncoding(this.codePage));
            stream.cfuh(0x0001, this.version);
            stream.cfuh(0x0002, this.lcid);
            stream.cfuh(0x0014, this.lcidInvoke);
            stream.cfuh(0x0003, this.codePage);
            stream.cfuh(0x0004, this.name);
            stream.cfuh(0x0005, this.constants);
            stream.cfuh(0x0040, Encoding.Unicode, this.constants);
            stream.cfuh(0x0006, this.helpFile1);
            stream.cfuh(0x003D, this.helpFile2);
            stream.cfuh(0x0007, this.helpContextId);
            stream.cfuh(0x0008, 0);
            stream.cfuh((ushort) 0x0009);
            stream.cfuh(4);
            stream.cfuh(this.cookie);
            stream.cfuh(this.reserved3);
            stream.cfuh(0x000C, this.constantsUnicode);
            stream.cfuh(0x003C, Encoding.Unicode, this.constantsUnicode);

            foreach (VbaReference reference in this.References) {
                reference.Write(stream);
            }

            // The count is cast to short, so more than 32767 modules would wrap to a negative
            // value.
            stream.cfuh(0x000F, (short) this.Modules.Count);
            // Record 0x0013 is written with size 2 and value 0xFFFF between the count and the
            // modules.
            stream.cfuh((ushort) 0x0013);
            stream.cfuh(2);
            stream.cfuh((ushort) 0xFFFF);

            foreach (VbaModule module in this.Modules) {
                module.cxns(stream);
            }

            // Record 0x0010 with size 0 closes the sequence after the last module.
            stream.cfuh((ushort) 0x0010);
            stream.cfuh(0);
            // Rewinds the temporary stream so kmf.bwdb copies it from the start.
            bw.BaseStream.Position = 0;
            kmf.bwdb(bw.BaseStream, value);
        }

        /// <summary>
        /// The readonly fields are set only by the constructors; later edits cannot change them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int version;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int lcid;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int lcidInvoke;

        /// <summary>
        /// Read with bkcr(3) in the storage constructor; the default 1251 fits in a short.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly short codePage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string constants;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string helpFile1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string helpFile2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int helpContextId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int libFlags;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly uint cookie;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ushort reserved3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string constantsUnicode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] signHash;

        /// <summary>
        /// Original storage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ahx originalStorage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VbaReferenceCollection references;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> originalLines;

        /// <summary>
        /// Set only by the storage constructor; projects made with the public constructor leave it
        /// null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly hvq records;

        /// <summary>
        /// Filled only by ReadProjectStream and written back by CreateProjectStream; they stay null
        /// for new projects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cgiNameValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string vbaModuleNameValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string unknownValue3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string unknownValue4;
    }
}
