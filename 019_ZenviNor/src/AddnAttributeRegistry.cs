/*
 * Describes one named, non-constant attribute value whose keyword and accepted spellings come from
 * numbered resource strings; the static constructor builds one shared lookup table, once, mapping
 * each spelling to a coded value.
 */
using ZenviNor.FileFormats.Ldv;
internal sealed class AddnAttributeRegistry : NamedValueReader2 {
   static AddnAttributeRegistry() {
      lookupTable = new Registry2<CodedValue>();
      lookupTable.droj(ResourceStrings2.GetString(-923519747), StyleCatalog.Primitives2.fkfk);
      lookupTable.droj(ResourceStrings2.GetString(-923519808), StyleCatalog.Primitives2.fkfl);
      lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
   }

   public override string Keyword() {
      return ResourceStrings2.GetString(-923511102);
   }

   public override CssProperty GetValueType() {
      return CssProperty.TargetNew;
   }

   public override bool IsConstant() {
      return false;
   }

   /// <summary>
   /// The default is the coded value registered under the first spelling.
   /// </summary>
   public override CodedValue CreateDefault() {
      return StyleCatalog.Primitives2.fkfk;
   }

   public override Registry2<CodedValue> GetLookupTable() {
      return lookupTable;
   }

   private static Registry2<CodedValue> lookupTable;
}
