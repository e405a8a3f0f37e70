/*
 * Supplies a style reader for one keyword whose value type is CssProperty.Top.
 * StyleCatalog.Primitives2.fjss serves as both the default value and the only entry in its lookup
 * table.
 */
namespace ZenviNor
{
    internal sealed class DefaultSettingsProvider : SymbolReferenceReader
    {
        /// <summary>
        /// Built once by the static constructor and returned as the same instance from every
        /// CreateLookup call, so all readers share it.
        /// </summary>
        private static Registry2<CodedValue> lookup;

        static DefaultSettingsProvider()
        {
            lookup = new Registry2<CodedValue>();
            lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
        }

        public override string Keyword()
        {
            return ResourceStrings2.GetString(-923524699);
        }

        public override CssProperty GetValueType()
        {
            return CssProperty.Top;
        }

        public override bool IsConstant()
        {
            return false;
        }

        public override CodedValue CreateDefault()
        {
            return StyleCatalog.Primitives2.fjss;
        }

        public override Registry2<CodedValue> CreateLookup()
        {
            return lookup;
        }
    }
}
