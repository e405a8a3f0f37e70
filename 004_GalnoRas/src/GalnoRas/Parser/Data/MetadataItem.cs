/*
 * Holds one immutable name/value metadata pair. Both setters are private, so the constructor is
 * the only place either value is set.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class MetadataItem
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string itemName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string itemValue;

        public MetadataItem(string name, string value)
        {
            // A null or empty name is rejected. The value is stored exactly as given, so Value may
            // be null or empty.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name");
            }

            Name = name;
            Value = value;
        }

        public string Name
        {
            get
            {
                return itemName;
            }
            private set
            {
                itemName = value;
            }
        }

        public string Value
        {
            get
            {
                return itemValue;
            }
            private set
            {
                itemValue = value;
            }
        }
    }
}
