/*
 * Reads the OverflowY property: the static constructor fills one registry, once, with four decoded
 * keys paired with standard values; GetLookup returns that registry, CreateRoot gives the starting
 * value, and IsEmptyAllowed returns false.
 */
using SelneNo;

namespace SelneNo
{
    internal sealed class ElementOverflowProfile : NamedValueReader
    {
        /// <summary>
        /// Static, so every instance of this reader returns the same registry object.
        /// </summary>
        private static Registry<ValueBase> lookup;

        static ElementOverflowProfile()
        {
            // Created before any ceqf call, so all four pairs go into one fresh registry.
            lookup = new Registry<ValueBase>();
            lookup.ceqf(StringDecoder.DecodeString(312694815), ValueCatalog.StandardProperties.bvov);
            lookup.ceqf(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.bvnb);
            lookup.ceqf(StringDecoder.DecodeString(312695036), ValueCatalog.StandardProperties.bvje);
            lookup.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetName()
        {
            return StringDecoder.DecodeString(312676210);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override CssProperty GetKind()
        {
            return CssProperty.OverflowY;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsEmptyAllowed()
        {
            return false;
        }

        public override ValueBase CreateRoot()
        {
            // The root is bvov, the same value the first ceqf call pairs with a key.
            return ValueCatalog.StandardProperties.bvov;
        }

        public override Registry<ValueBase> GetLookup()
        {
            return lookup;
        }
    }
}
