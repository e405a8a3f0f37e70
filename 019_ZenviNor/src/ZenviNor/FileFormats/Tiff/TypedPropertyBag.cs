/*
 * TIFF tag entry with a fixed name from the resources and a map of 17 field names to FieldType
 * codes: one code 6, two code 3 and fourteen code 2. It is built either from three numbers passed
 * to the base or from a ready dictionary stored as Values.
 */
namespace ZenviNor.FileFormats.Tiff
{
    using System.Collections.Generic;
    
    internal sealed class TypedPropertyBag : TiffTagEntry
    {
        public TypedPropertyBag(uint first, uint second, uint third) : base(ResourceStrings2.GetString(-923530747), first, second, third)
        {
            RegisterPropertyTypes();
        }
        
        public TypedPropertyBag(System.Collections.Generic.Dictionary<string, object> fields) : base(ResourceStrings2.GetString(-923530747))
        {
            RegisterPropertyTypes();
            // Runs after the map is built, so the given fields sit beside a complete TypeMap.
            Values = fields;
        }
        
        protected void RegisterPropertyTypes()
        {
            // Each call replaces TypeMap with a new dictionary. Add throws on a repeated key, so
            // the resource names must all differ.
            TypeMap = new System.Collections.Generic.Dictionary<string, FieldType>();
            TypeMap.Add(ResourceStrings2.GetString(-923391652), (FieldType)6);
            TypeMap.Add(ResourceStrings2.GetString(-923525972), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525953), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923526015), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525997), (FieldType)3);
            TypeMap.Add(ResourceStrings2.GetString(-923526035), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923526076), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923526054), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923526103), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923526140), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923526128), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525650), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525634), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525682), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525666), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525714), (FieldType)2);
            TypeMap.Add(ResourceStrings2.GetString(-923525753), (FieldType)3);
        }
    }
}
