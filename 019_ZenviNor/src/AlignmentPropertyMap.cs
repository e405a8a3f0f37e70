/*
 * Maps keyword strings to alignment coded values for a property reader. A static constructor fills
 * one lookup table, shared by all instances, with twelve keyword/value pairs before any member is
 * used, and GetLookupTable returns that same table. The keyword and every registered key come from
 * the resource string table by numeric id. The property type is DropInitialAfterAlign, it is
 * reported as not constant, and its default is the first alignment value.
 */
using System.Runtime.CompilerServices;

internal sealed class AlignmentPropertyMap : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    [SpecialName]
    public override string Keyword() => ResourceStrings2.GetString(-923512177);

    /// <summary>
    /// Runs once, before the first instance or static access, so the table is complete before any
    /// lookup reads it.
    /// </summary>
    static AlignmentPropertyMap()
    {
      AlignmentPropertyMap.lookupTable = new Registry2<CodedValue>();
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524693), StyleCatalog.Primitives2.Alignment01);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524366), StyleCatalog.Primitives2.Alignment02);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524735), StyleCatalog.Primitives2.Alignment03);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524705), StyleCatalog.Primitives2.Alignment04);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524787), StyleCatalog.Primitives2.Alignment05);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524772), StyleCatalog.Primitives2.Alignment06);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524760), StyleCatalog.Primitives2.Alignment07);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.Alignment08);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524810), StyleCatalog.Primitives2.Alignment09);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524860), StyleCatalog.Primitives2.Alignment10);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524845), StyleCatalog.Primitives2.Alignment11);
      AlignmentPropertyMap.lookupTable.Register(ResourceStrings2.GetString(-923524379), StyleCatalog.Primitives2.Alignment12);
    }

    [SpecialName]
    public override CssProperty GetValueType() => CssProperty.DropInitialAfterAlign;

    [SpecialName]
    public override bool IsConstant() => false;

    /// <summary>
    /// Matches the value registered first in the static constructor.
    /// </summary>
    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.Alignment01;

    public override Registry2<CodedValue> GetLookupTable() => AlignmentPropertyMap.lookupTable;
}
