/// <summary>
/// Operator helpers on the operand stack and the dictionary stack. Three methods push fixed values:
/// two literal strings or null. The private resolvers replace executable named commands in an array
/// with the overload sets they name.
/// </summary>
internal sealed class ScriptStack : OperationBase
{
    public void PushFirstValue()
    {
        GetOperands().Push(new ByteSegment2("http://www.aspose.com/"));
    }

    public void PushSecondValue()
    {
        GetOperands().Push(new ByteSegment2("tests/Spec/cssansi.css"));
    }

    public void PushNull()
    {
        GetOperands().Push(null);
    }

    private void ResolveAll(ArrayValue items)
    {
        var count = items.Length;
        var index = 0;
        while (index < count)
        {
            ResolveAt(items, index);
            index++;
        }
    }

    private void ResolveAt(ArrayValue items, int index)
    {
        OverloadSet resolved;
        // The array is changed in place. Items that are not executable NamedCommands, or whose
        // names do not bind, stay as they are.
        if (TryResolve(items[index], out resolved))
        {
            items[index] = resolved;
        }
    }

    private bool TryResolve(object item, out OverloadSet resolved)
    {
        resolved = null;
        var command = item as NamedCommand;
        if (command != null && command.IsExecutable)
        {
            return TryLookup(command.Name, out resolved);
        }
        return false;
    }

    private bool TryLookup(string name, out OverloadSet resolved)
    {
        PropertyDictionary scope;
        if (GetDictionaries().TryFindScope(name, out scope))
        {
            // A binding is used only when the scope found equals the object GetDictionaries
            // returns and its entry is an OverloadSet.
            if (GetDictionaries().Equals(scope))
            {
                resolved = scope[name] as OverloadSet;
                if (resolved != null)
                {
                    return true;
                }
            }
        }
        resolved = null;
        return false;
    }
}
