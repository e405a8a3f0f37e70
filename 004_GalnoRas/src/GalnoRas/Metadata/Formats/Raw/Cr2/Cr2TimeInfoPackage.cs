using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    /// <summary>
    /// Represents the CR2 time information. Consists of the custom tags only.
    /// </summary>
    [ComVisible(false)]
    public sealed class Cr2TimeInfoPackage : RawDictionaryBasePackage
    {

        /// <summary>
        /// Supplies the TimeZoneProperties descriptors for this package. All three values are
        /// signed ints stored as long, so a negative setting survives a round trip:
        /// SetTimeZone(-300) stores -300L, and TimeZone returns -300. A stored long beyond the int
        /// range keeps only its low 32 bits.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            return new TimeZoneProperties();
        }

        /// <summary>
        /// Time zone value.
        /// </summary>
        public int TimeZone => (int)this.GetValue("TimeZone").ToStruct<long>(0L);

        /// <summary>
        /// Sets TimeZone property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetTimeZone(int value) => this.SetValue("TimeZone", (long)value);

        /// <summary>
        /// City of the time zone.
        /// </summary>
        public int TimeZoneCity => (int)this.GetValue("TimeZoneCity").ToStruct<long>(0L);

        /// <summary>
        /// Sets TimeZoneCity property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetTimeZoneCity(int value) => this.SetValue("TimeZoneCity", (long)value);

        /// <summary>
        /// Indicates the number of Daylight Savings time adjustment to the time zone value.
        /// </summary>
        public int DaylightSavings => (int)this.GetValue("DaylightSavings").ToStruct<long>(0L);

        /// <summary>
        /// Sets DaylightSavings property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetDaylightSavings(int value) => this.SetValue("DaylightSavings", (long)value);
    }
}
