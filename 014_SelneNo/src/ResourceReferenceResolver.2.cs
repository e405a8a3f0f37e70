/// <summary>
/// Works on two pieces of inherited state. The Push methods put a ByteText operator or a null
/// operand on the GetTextStyles stack. ReplaceReferences swaps reference entries in a list, in
/// place, for the CommandGroup they name.
/// </summary>
internal sealed class ResourceReferenceResolver : ElementBase2 {
    public ResourceReferenceResolver() {
    }

    public void PushFillOperator() {
        GetTextStyles().Push(new ByteText(StringTable.GetString(1522928618)));
    }

    public void PushStrokeOperator() {
        GetTextStyles().Push(new ByteText(StringTable.GetString(1522688237)));
    }

    public void PushNullOperand() {
        GetTextStyles().Push((object)null);
    }

    private void ReplaceReferences(ObjectArrayList items) {
        // The count is read once, which holds because replacement never changes the list length.
        for (int count = items.Count(), index = 0; index < count; index++) {
            ReplaceReference(items, index);
        }
    }

    private void ReplaceReference(ObjectArrayList items, int index) {
        CommandGroup group;
        if (TryResolve(items[index], out group)) {
            items[index] = group;
        }
    }

    private bool TryResolve(object item, out CommandGroup group) {
        group = null;
        KeyHolder holder = item as KeyHolder;
        // Only KeyHolder items flagged IsReference are looked up; any other item stays as it is.
        return holder != null && holder.IsReference && TryLookup(holder.Key, out group);
    }

    private bool TryLookup(string name, out CommandGroup group) {
        PropertyDictionary dictionary;
        // A name found in a dictionary other than the current one from GetLinetypes is not
        // resolved, and a found value that is not a CommandGroup also fails.
        if (GetLinetypes().TryFindDictionary(name, out dictionary) && GetLinetypes().GetCurrent().Equals(dictionary)) {
            group = dictionary[name] as CommandGroup;
            if (group != null) {
                return true;
            }
        }
        group = null;
        return false;
    }
}
