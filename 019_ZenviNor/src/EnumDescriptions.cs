/// <summary>
/// Extension that returns the Description attribute text of a ProductEdition value, caching only
/// the most recent value and its text so repeated calls with the same value skip reflection.
/// </summary>
internal static class EnumDescriptions {
    private static ProductEdition cachedEdition = ProductEdition.Undefined;
    private static string cachedDescription = string.Empty;
    internal static string GetDescription(this ProductEdition a) {
        // The cache starts as Undefined with empty text, so asking for Undefined returns empty
        // without any reflection.
        if (a != cachedEdition) {
            cachedDescription = string.Empty;
            cachedEdition = a;
            // A value with no declared field of its own has no matching field, so the result stays
            // empty.
            System.Reflection.FieldInfo field = a.GetType().GetField(a.ToString());
            if (field != null) {
                System.ComponentModel.DescriptionAttribute descriptionAttribute = System.Attribute.GetCustomAttribute(field, typeof (System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                if (descriptionAttribute != null)
                    cachedDescription = descriptionAttribute.Description;
            }
        }
        return cachedDescription;
    }
}
