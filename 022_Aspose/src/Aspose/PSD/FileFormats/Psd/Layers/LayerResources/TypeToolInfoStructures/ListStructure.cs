using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures
{
    /// <summary>
    /// Represents OSType List item.
    /// </summary>
    public sealed class ListStructure : OSTypeStructure
    {
        #region Constants

        /// <summary>
        /// The item's structure key.
        /// </summary>
        public const int StructureKey = 0x566c4c73; // VlLs

        #endregion

        #region Fields

        /// <summary>
        /// Child entries in save order; Length and SaveData both walk this list.
        /// </summary>
        private readonly List<OSTypeStructure> _types;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ListStructure(ClassID keyName): base(keyName)
        {
            _types = new List<OSTypeStructure>();
        }

        internal ListStructure(ClassID keyName, IEnumerable<OSTypeStructure> types): base(keyName)
        {
            // Copies the sequence, so later changes to the caller's collection do not reach this
            // list; a null sequence throws.
            _types = new List<OSTypeStructure>(types);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public override int Key => StructureKey;

        /// <summary>
        /// Gets the number of inner <see cref="OSTypeStructure"/>
        /// </summary>
        public int ItemsCount
        {
            get
            {
                int res = 0;
                // Types builds a new array on every call, so this count allocates each time it is
                // read.
                if (Types != null)
                {
                    res = Types.Length;
                }

                return res;
            }
        }

        /// <summary>
        /// Gets or sets the inner <see cref="OSTypeStructure"/>.
        /// </summary>
        public OSTypeStructure[] Types
        {
            get
            {
                // Returns a copy: editing the returned array does not change the structure. Use
                // GetItemList for in-place edits.
                return _types.ToArray();
            }

            set
            {
                // Replaces all children; assigning null leaves the list empty.
                _types.Clear();
                if (value != null)
                {
                    _types.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Returns the live list, so additions here change Length and the saved output directly.
        /// </summary>
        internal List<OSTypeStructure> GetItemList()
        {
            return _types;
        }

        /// <summary>
        /// Gets length of the current structure in bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                // Must match SaveData: own key name, the 4-byte structure key, the 4-byte count,
                // then each child.
                int length = 0;
                length += KeyName.Length;
                length += 4; // Key length
                length += 4; // Items count

                foreach (OSTypeStructure type in _types)
                {
                    // Children are saved without their key name, so those bytes are subtracted. A
                    // child of Length 20 whose KeyName.Length is 8 adds 12.
                    length += type.Length - type.KeyName.Length;
                }

                return length;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the data to stream.
        /// </summary>
        protected override void SaveData(StreamContainer streamContainer)
        {
            streamContainer.Write(ByteReader.GetInt32Bytes(StructureKey));
            streamContainer.Write(ByteReader.GetInt32Bytes(ItemsCount));

            for (int i = 0; i < ItemsCount; i++)
            {
                // Order follows the list, matching the count written above.
                _types[i].SaveWithoutKeyName(streamContainer);
            }
        }

        #endregion
    }
}
