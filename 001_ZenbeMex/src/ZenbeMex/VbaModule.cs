/*
 * Holds one VBA module (name, source, doc string, help context and module type) and its
 * collection. Read parses one module's records from a dir stream in fixed order, unpacks the
 * source from the module's stream under "VBA/", and takes the type from the _VBA_PROJECT stream.
 * Write emits the same records in the same order. Each module keeps a back reference to its
 * project. Name and SourceCode setters, and the collection's Add and Remove, call SetModified on
 * that project; AddCore, Clear and the Type setter do not.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenbeMex
{
    /// <summary>
    /// Represent compiled VBA module loaded from a Word file.
    /// </summary>
    public class VbaModule
    {
        /// <summary>
        /// Record ids that Read expects and Write emits; each Unicode variant ("U") follows its
        /// plain partner in both methods.
        /// </summary>
        private const ushort RECORD_MODULE_NAME = 25;
        private const ushort RECORD_MODULE_NAMEU = 71;
        private const ushort RECORD_MODULE_STREAM_NAME = 26;
        private const ushort RECORD_MODULE_STREAM_NAMEU = 50;
        private const ushort RECORD_MODULE_DOCSTRING = 28;
        private const ushort RECORD_MODULE_DOCSTRINGU = 72;
        private const ushort RECORD_MODULE_OFFSET = 49;
        private const ushort RECORD_MODULE_HELPCONTEXT = 30;
        private const ushort RECORD_MODULE_COOKIE = 44;
        private const ushort RECORD_MODULE_COOKIE_VALUE = 65535;
        private const ushort RECORD_PROCEDURE = 33;
        private const ushort RECORD_DOCUMENT = 34;
        private const ushort RECORD_MODULE_TERMINATOR = 43;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mSource;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mDocName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mHelpContext;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VbaModuleType mType;
        /// <summary>
        /// Owning project, set by VbaModuleCollection.AddCore; while it is null, edits to Name or
        /// SourceCode mark nothing as modified.
        /// </summary>
        [BackReference]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VbaProject mVbaProject;

        /// <exclude/>
        public VbaModule()
        {
        }

        /// <exclude/>
        internal VbaModule(string name)
        {
            mName = name;
            mDocName = string.Empty;
            mType = VbaModuleType.ProceduralModule;
        }

        /// <summary>
        /// Expects dirReader to sit at the start of a module's name record; the reads below consume
        /// records in a fixed sequence, so reordering them misreads every later field.
        /// </summary>
        internal static VbaModule Read(DataReader dirReader, OleStorage dirContainer)
        {
            VbaModule module = new VbaModule();

            try
            {
                // The Name setter runs before any project is attached, so it does not call
                // SetModified.
                module.Name = dirReader.ReadUnicodeCompressedValue(RECORD_MODULE_NAME, RECORD_MODULE_NAMEU);

                string streamName = dirReader.ReadUnicodeCompressedValue(RECORD_MODULE_STREAM_NAME, RECORD_MODULE_STREAM_NAMEU);

                module.SetDocString(dirReader.ReadUnicodeCompressedValue(RECORD_MODULE_DOCSTRING, RECORD_MODULE_DOCSTRINGU));

                int sourceOffset = dirReader.ReadInt32(RECORD_MODULE_OFFSET);

                module.SetHelpContext(dirReader.ReadInt32(RECORD_MODULE_HELPCONTEXT));

                dirReader.SkipRecord(RECORD_MODULE_COOKIE);

                ushort recordId;
                // Reads and skips record after record until RECORD_MODULE_TERMINATOR; the
                // terminator's own body is skipped too, so the reader ends just past it.
                do
                {
                    recordId = dirReader.ReadUInt16();

                    dirReader.SkipRecord();

                } while (recordId != RECORD_MODULE_TERMINATOR);

                // ReadEncoding is called here and again for DetectType.
                module.ReadSource(dirContainer.GetStorage("VBA/").GetStream(streamName), sourceOffset, dirReader.ReadEncoding());

                module.DetectType(dirContainer.GetStream("VBA/_VBA_PROJECT"), dirReader.ReadEncoding());

                return module;
            }
            catch
            {
                // Any failure while reading or decoding yields null rather than an exception, so
                // callers must test for null.
                return null;
            }
        }

        /// <exclude/>
        public VbaModule Clone()
        {
            // MemberwiseClone copies only the field values; the strings are immutable, so the
            // clone's Name and SourceCode can be changed without touching the original.
            VbaModule clone = (VbaModule)MemberwiseClone();
            // Detaches the clone so edits to it do not mark the source project modified;
            // VbaModuleCollection.Clone attaches it to the new project through AddCore.
            clone.SetVbaProject(null);

            return clone;
        }

        private void DetectType(MemoryStream ms, Encoding enc)
        {
            string docString = enc.GetString(ms.ToArray());

            // Every type is tested with no early exit, so if several declarations match, the last
            // in GetModuleTypes order wins; if none match, mType keeps its prior value.
            foreach (VbaModuleType moduleType in GetModuleTypes())
            {
                // Builds text such as: Module = "Macros, which is found by plain substring search
                // in the whole decoded project stream.
                string declaration = GetTypeName(moduleType) + " = \"" + mName;
                if (docString.IndexOf(declaration) >= 0)
                    mType = moduleType;
            }
        }

        private static VbaModuleType[] GetModuleTypes()
        {
            return new[]
                   {
                       VbaModuleType.DocumentModule,
                       VbaModuleType.ProceduralModule,
                       VbaModuleType.ClassModule,
                       VbaModuleType.DesignerModule
                   };
        }

        /// <summary>
        /// Maps each of the four module types to the keyword that DetectType searches for; any
        /// other value throws.
        /// </summary>
        internal static string GetTypeName(VbaModuleType type)
        {
            switch (type)
            {
                case VbaModuleType.DocumentModule:
                    return "Document";

                case VbaModuleType.ProceduralModule:
                    return "Module";

                case VbaModuleType.ClassModule:
                    return "Class";

                case VbaModuleType.DesignerModule:
                    return "Designer";

                default:
                    throw new ArgumentException("Type is not supported.");
            }
        }

        private void ReadSource(MemoryStream ms, int offset, Encoding enc)
        {
            // The module stream starts with data before the source; offset, read from
            // RECORD_MODULE_OFFSET, is where the compressed source begins.
            ms.Position = offset;

            MemoryStream decompressed = new MemoryStream();
            // Decompresses from offset to the end of the stream into a new buffer, which is then
            // decoded with the project encoding.
            LzxPackUtil.Decompress(ms, decompressed);

            mSource = enc.GetString(decompressed.ToArray());
        }

        /// <summary>
        /// Gets or sets name of the VBA module.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set
            {
                mName = value;

                if (mVbaProject != null)
                    mVbaProject.SetModified();
            }
        }

        /// <summary>
        /// Gets or sets module source code.
        /// </summary>
        public string SourceCode
        {
            get { return mSource; }
            set
            {
                mSource = value;

                if (mVbaProject != null)
                    mVbaProject.SetModified();
            }
        }

        internal void SetVbaProject(VbaProject value)
        {
            mVbaProject = value;
        }

        internal string GetDocString()
        {
            return mDocName;
        }

        internal void SetDocString(string value)
        {
            mDocName = value;
        }

        internal int GetHelpContext()
        {
            return mHelpContext;
        }

        internal void SetHelpContext(int value)
        {
            mHelpContext = value;
        }

        /// <summary>
        /// Gets or sets the type of the VBA module.
        /// </summary>
        public VbaModuleType Type
        {
            get { return mType; }
            // Unlike Name and SourceCode, changing Type does not call SetModified.
            set { mType = value; }
        }

        /// <summary>
        /// Mirrors Read's record sequence; each name-like value is written twice, once plain and
        /// once as UTF-16.
        /// </summary>
        internal void Write(DirStreamWriter output)
        {
            output.Write(RECORD_MODULE_NAME, mName);
            output.Write(RECORD_MODULE_NAMEU, Encoding.Unicode, mName);

            // The stream name is written as the module name, whatever stream name Read found.
            output.Write(RECORD_MODULE_STREAM_NAME, mName);
            output.Write(RECORD_MODULE_STREAM_NAMEU, Encoding.Unicode, mName);

            output.Write(RECORD_MODULE_DOCSTRING, mDocName);
            output.Write(RECORD_MODULE_DOCSTRINGU, Encoding.Unicode, mDocName);

            // The source offset is written as 0, so the source is expected at the very start of
            // the module stream.
            output.Write(RECORD_MODULE_OFFSET, 0);
            output.Write(RECORD_MODULE_HELPCONTEXT, mHelpContext);

            // The cookie record is written as its id, then 2, then the fixed
            // RECORD_MODULE_COOKIE_VALUE.
            output.Write(RECORD_MODULE_COOKIE);

            output.Write(2);
            output.Write(RECORD_MODULE_COOKIE_VALUE);

            // Only ProceduralModule gets RECORD_PROCEDURE; Document, Class and Designer modules
            // are all written with RECORD_DOCUMENT.
            ushort type = mType == VbaModuleType.ProceduralModule ? RECORD_PROCEDURE : RECORD_DOCUMENT;

            output.Write(type);
            output.Write(0);

            // Read's skip loop stops at this id, so it must come last.
            output.Write(RECORD_MODULE_TERMINATOR);
            output.Write(0);
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="VbaModule"/> objects.
    /// </summary>
    public sealed class VbaModuleCollection : IEnumerable<VbaModule>
    {
        [BackReference]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly VbaProject mOwner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly List<VbaModule> mItems = new List<VbaModule>();
        /// <summary>
        /// Name index kept in step with mItems by AddCore, Remove and Clear; AddCore uses it to
        /// reject duplicate names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly NameDictionary<VbaModule> mHashByName = new NameDictionary<VbaModule>();


        internal VbaModuleCollection(VbaProject owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// Add a new VBA module to the end of the collection.
        /// </summary>
        /// <param name="vbaModule">VBA module to add. Cannot be null.</param>
        public void Add(VbaModule vbaModule)
        {
            // Marks the project modified after the checks in AddCore pass, so a rejected module
            // changes nothing.
            AddCore(vbaModule);
            mOwner.SetModified();
        }

        /// <summary>
        /// Gets the <see cref="VbaModule"/> object at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the object to get.</param>
        /// <returns>The <see cref="VbaModule"/> object at the specified index.</returns>
        public VbaModule this[int index]
        {
            get { return mItems[index]; }
        }

        /// <summary>
        /// Returns the number of <see cref="VbaModule"/> objects in the collection.
        /// </summary>
        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Remove <see cref="VbaModule"/> object from collection
        /// </summary>
        /// <param name="module">VBA module to remove. Cannot be null.</param>
        public void Remove(VbaModule module)
        {
            if (module == null)
                throw new ArgumentNullException("module");

            // Membership is tested by reference; removing a module not in the collection does
            // nothing and marks nothing modified.
            if (mItems.IndexOf(module) >= 0)
            {
                // Removes the index entry under the module's current name.
                mHashByName.Remove(module.Name);
                mItems.Remove(module);
                mOwner.SetModified();
            }
        }

        /// <exclude/>
        internal void Clear()
        {
            mHashByName.Clear();
            mItems.Clear();
        }

        /// <exclude/>
        internal VbaModuleCollection Clone(VbaProject v)
        {
            // Uses AddCore rather than Add, so building the copy does not mark the new owner
            // modified.
            VbaModuleCollection clone = new VbaModuleCollection(v);
            foreach (VbaModule m in mItems)
                clone.AddCore(m.Clone());

            return clone;
        }

        /// <exclude/>
        internal void AddCore(VbaModule module)
        {
            // Empty or null names are rejected before the duplicate check.
            if (!StringUtil.HasChars(module.Name))
                throw new ArgumentException("Invalid name. The name cannot contain a space at the beginning or end.");

            if (mHashByName.ContainsKey(module.Name))
                throw new ArgumentException("A VbaModule with the same name already exists.");

            // Attaches the module to this collection's owner before storing it, so later edits to
            // it call that project's SetModified.
            module.SetVbaProject(mOwner);
            mItems.Add(module);
            mHashByName.Add(module.Name, module);
        }

        /// <exclude/>
        IEnumerator<VbaModule> IEnumerable<VbaModule>.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <exclude/>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
