/// <summary>
/// Makes target agree with source in three passes. It first gathers the names of target entries
/// whose bmlt().cssg() holds, so that target is not changed while it is being enumerated. For each
/// gathered name it calls target.crpx with the name, and if source has an entry of that name that
/// fails the same test, it passes that entry and then the name with source to crpx. Last, each
/// source entry whose name passes ValueResolver.dhvi(...).dmei() and is absent from target is added
/// the same way.
/// </summary>
internal sealed class CollectionSynchronizer
{
    public CollectionSynchronizer()
    {
    }
    internal static void Synchronize(AttributeBuilder target, PropertyBag2 source)
    {
        PropertyValue sourceValue;
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        foreach (PropertyValue value in target)
        {
            if (value.bmlt().cssg())
            {
                names.Add(value.bmls());
            }
        }
        foreach (string name in names)
        {
            target.crpx(name);
            sourceValue = source[name];
            if (sourceValue != null && !sourceValue.bmlt().cssg())
            {
                target.crpx(sourceValue);
                target.crpx(name, source);
            }
        }
        foreach (PropertyValue value in source)
        {
            if (ValueResolver.dhvi(value.bmls()).dmei() && target[value.bmls()] == null)
            {
                target.crpx(value);
                target.crpx(value.bmls(), source);
            }
        }
    }
}
