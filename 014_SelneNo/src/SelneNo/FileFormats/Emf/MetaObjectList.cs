using System;
using System.Collections;
using System.Collections.Generic;

namespace SelneNo.FileFormats.Emf
{
    [ConfigurationAttribute(FormatKind.Serializable)]
    public class MetaObjectList : NonGenericList
    {
        /// <summary>
        /// The other constructor leaves this as a separate empty list not tied to the base list.
        /// </summary>
        [SerializedAttribute]
        private List<MetaObject> objects = new List<MetaObject>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaObjectList"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public MetaObjectList(IList list)
            : base(list)
        {
        }

        [DefaultConstructorAttribute]
        public MetaObjectList()
            : base(new List<MetaObject>())
        {
            // Aliases the typed field to the base list so both views see the same items; the cast
            // holds only because this constructor passed a List of MetaObject.
            objects = (List<MetaObject>)list;
        }
    }
}
