/*
 * Holds a generic list of items and an IsOpen flag, both marked Serialized. The parameterless
 * constructor creates the empty list.
 */
namespace SelneNo.Xmp.Types.Derived
{
    using System.Collections.Generic;

    [Configuration(FormatKind.Xmp)]
    public partial class XmpChoise<T> : XmpTypeBase
    {
        [Serialized]
        private List<T> items;

        private bool isOpen;

        [DefaultConstructor]
        public XmpChoise()
        {
            // Starting with an empty list means items is not null after this constructor runs.
            this.items = new List<T>();
        }

        [Serialized]
        public bool IsOpen
        {
            get
            {
                return this.isOpen;
            }

            set
            {
                this.isOpen = value;
            }
        }
    }
}
