/*
 * Keeps a string-keyed map of SettingsStore values in a typed dictionary that the base class also
 * receives, and adds lookup, add, remove and copy operations over it.
 */
using System;
using System.Collections.Generic;
namespace SelneNo
{
    [TagAttribute]
    internal sealed class ItemDictionary : SelneNo.NonGenericDictionary , ICloneable
    {
        private readonly Dictionary<string , SettingsStore> items ;

        /// <summary>
        /// The cast takes the base's Dictionary back to its typed form and throws if it is of
        /// another type.
        /// </summary>
        public ItemDictionary ( ) : base ( new Dictionary<string , SettingsStore> ( ) ) { items = ( Dictionary<string , SettingsStore> ) Dictionary ; }

        public ICollection<string> GetKeys ( ) { return items.Keys ; }

        public ICollection<SettingsStore> GetValues ( ) { return items.Values ; }

        /// <summary>
        /// Reading a missing name throws KeyNotFoundException. Setting one adds or overwrites.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("cyph")]
        public SettingsStore this [ string name ]
        { get { return items [ name ] ; } set { items [ name ] = value ; } }

        /// <summary>
        /// A name already present throws ArgumentException.
        /// </summary>
        public void AddItem ( string name , SettingsStore value ) { items.Add ( name , value ) ; }

        public bool ContainsItem ( string name ) { return items.ContainsKey ( name ) ; }

        public bool RemoveItem ( string name ) { return items.Remove ( name ) ; }

        public bool TryGetItem ( string name , out SettingsStore value ) { return items.TryGetValue ( name , out value ) ; }

        /// <summary>
        /// Fills a new instance by adding each key and value in turn.
        /// </summary>
        public object Clone ( )
        { ItemDictionary clone = new ItemDictionary ( ) ; foreach ( string name in items.Keys ) { clone.AddItem ( name , items [ name ] ) ; } return clone ; }
    }
}
