/*
 * Models a name-table record fixed to the Windows platform, which adds an encoding and a language
 * to the base platform, name and text. The constructor stores each as an int property under
 * NameWinEncoding and NameWinLanguage, and the getters read those keys back.
 * FetchKnownPropertyDescriptors lists both keys as read-only integers after the base descriptors,
 * each with an enum interpreter.
 */
namespace GalnoRas.Metadata.Formats.Font
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents a Windows name record.
    /// </summary>
    [ComVisible(false)]
    public class OpenTypeWindowsNameRecord : OpenTypeBaseNameRecord
    {
        internal OpenTypeWindowsNameRecord(OpenTypeName name, OpenTypeWindowsEncoding encoding, OpenTypeWindowsLanguage language, string value)
            : base(OpenTypePlatform.Windows, name, value)
        {
            this.SetEncoding(encoding);
            this.SetLanguage(language);
        }

        /// <summary>
        /// Gets character encoding.
        /// </summary>
        public OpenTypeWindowsEncoding Encoding
        {
            // Reads the int written by SetEncoding and narrows it to ushort before the enum cast,
            // so the key string must match in the setter, the getter and the descriptor.
            get { return (OpenTypeWindowsEncoding)(ushort)this.GetValue("NameWinEncoding").ToStruct(0); }
        }
        private void SetEncoding(OpenTypeWindowsEncoding value)
        {
            // The ushort cast truncates to 16 bits, so the stored int always lies in 0 to 65535.
            this.SetValue("NameWinEncoding", (int)(ushort)value);
        }

        /// <summary>
        /// Gets language.
        /// </summary>
        public OpenTypeWindowsLanguage Language
        {
            // Mirrors Encoding: reads the int written by SetLanguage under NameWinLanguage and
            // narrows it before the enum cast.
            get { return (OpenTypeWindowsLanguage)(ushort)this.GetValue("NameWinLanguage").ToStruct(0); }
        }
        private void SetLanguage(OpenTypeWindowsLanguage value)
        {
            this.SetValue("NameWinLanguage", (int)(ushort)value);
        }

        /// <inheritdoc/>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            foreach (PropertyDescriptor pd in base.FetchKnownPropertyDescriptors())
            {
                yield return pd;
            }

            yield return new PropertyDescriptor("NameWinEncoding", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeWindowsEncoding)));
            yield return new PropertyDescriptor("NameWinLanguage", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeWindowsLanguage)));
        }
    }
}
