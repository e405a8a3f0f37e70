using System;
using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures
{
    /// <summary>
    /// Represents OSType Reference item.
    /// </summary>
    public sealed class ReferenceStructure : OSTypeStructure
    {
        #region Constants

        /// <summary>
        /// The structure key.
        /// </summary>
        public const int StructureKey = 0x6f626A20; // obj 

        #endregion

        #region Fields

        /// <summary>
        /// Child entries in save order; the saved count is this list's size.
        /// </summary>
        private readonly List<OSTypeStructure> _items;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReferenceStructure(ClassID keyName): base(keyName)
        {
            _items = new List<OSTypeStructure>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public override int Key => StructureKey;

        /// <summary>
        /// Gets or sets the inner items.
        /// </summary>
        public OSTypeStructure[] Items
        {
            get
            {
                // Returns a copy; edits to the array do not change the structure. GetItemList
                // gives the live list.
                return _items.ToArray();
            }

            set
            {
                // Replaces all items; null leaves the list empty.
                _items.Clear();
                if (value != null)
                {
                    _items.AddRange(value);
                }
            }
        }

        internal List<OSTypeStructure> GetItemList()
        {
            return _items;
        }

        /// <summary>
        /// Gets the length of the current structure in bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                // Must match SaveData: own key name, 4-byte structure key, 4-byte count, then each
                // child.
                int length = 0;
                length += KeyName.Length;
                length += 4; // Key length
                length += 4; // Items count

                foreach (OSTypeStructure type in _items)
                {
                    // Children are saved without their key name, so those bytes are excluded. A
                    // child of Length 20 with an 8-byte KeyName adds 12.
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
            streamContainer.Write(ByteReader.GetInt32Bytes(StructureKey)); // Reference string key
            streamContainer.Write(ByteReader.GetInt32Bytes(_items.Count)); // Items count

            // Each item is written without its key name, in list order.
            foreach (OSTypeStructure item in _items)
            {
                item.SaveWithoutKeyName(streamContainer);
            }
        }

        #endregion
    }
}
