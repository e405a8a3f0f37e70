/*
 * Describes one CSS property, font-variant-numeric, as a constant keyword-valued entry. A static
 * registry maps each keyword string to a StyleCatalog.Primitives2 value, and every instance shares
 * it through GetLookupTable. CreateDefault returns the same value that the registry stores under
 * its first key.
 */
using System.Runtime.CompilerServices;

        internal sealed class FontVariantInfo : NamedValueReader2
        {
            private static Registry2<CodedValue> lookupTable;

            [SpecialName]
            public override string Keyword()
            {
                return ResourceStrings2.GetString(-923511997);
            }

            [SpecialName]
            public override CssProperty GetValueType()
            {
                return CssProperty.FontVariantNumeric;
            }

            [SpecialName]
            public override bool IsConstant()
            {
                return true;
            }

            /// <summary>
            /// Returns the shared static value, not a new object on each call.
            /// </summary>
            public override CodedValue CreateDefault()
            {
                return StyleCatalog.Primitives2.fjsu;
            }

            public override Registry2<CodedValue> GetLookupTable()
            {
                return FontVariantInfo.lookupTable;
            }

            /// <summary>
            /// Runs once, before the first use of the type, so the registry is filled before any
            /// GetLookupTable call can see it. The nine entries are registered in this order.
            /// </summary>
            static FontVariantInfo()
            {
                FontVariantInfo.lookupTable = new Registry2<CodedValue>();
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518071), StyleCatalog.Primitives2.fkay);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518105), StyleCatalog.Primitives2.fkaz);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518093), StyleCatalog.Primitives2.fkba);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518133), StyleCatalog.Primitives2.fkbb);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518120), StyleCatalog.Primitives2.fkbc);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518145), StyleCatalog.Primitives2.fkbd);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518185), StyleCatalog.Primitives2.fkbe);
                FontVariantInfo.lookupTable.droj(ResourceStrings2.GetString(-923518183), StyleCatalog.Primitives2.fkbf);
            }
        }
