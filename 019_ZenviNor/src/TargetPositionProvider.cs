/// <summary>
/// Describes a non-constant style property of type TargetPosition. Its keyword and four accepted
/// names come from resource string lookups, and each name maps to a coded value in one registry
/// shared by all instances. The default is the coded value registered under the first name.
/// </summary>
internal sealed class TargetPositionProvider : NamedValueReader2
    {
        private static Registry2<CodedValue> values;

        /// <summary>
        /// Runs once before the type is first used, so every instance returns this same registry.
        /// </summary>
        static TargetPositionProvider()
        {
            values = new Registry2<CodedValue>();
            values.droj(ResourceStrings2.GetString(-923523297), StyleCatalog.Primitives2.fjul);
            values.droj(ResourceStrings2.GetString(-923519786), StyleCatalog.Primitives2.fjte);
            values.droj(ResourceStrings2.GetString(-923519783), StyleCatalog.Primitives2.fkfm);
            values.droj(ResourceStrings2.GetString(-923519827), StyleCatalog.Primitives2.fkfn);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string Keyword()
        {
            return ResourceStrings2.GetString(-923511087);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override CssProperty GetValueType()
        {
            return CssProperty.TargetPosition;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsConstant()
        {
            return false;
        }

        public override CodedValue CreateDefault()
        {
            return StyleCatalog.Primitives2.fjul;
        }

        public override Registry2<CodedValue> GetLookupTable()
        {
            return values;
        }
    }
