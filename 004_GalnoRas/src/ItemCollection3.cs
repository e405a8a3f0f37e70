/*
 * Read-only collection of display-named items with a stub mode. The shared Stub instance ignores
 * every Add, reports a count of zero, enumerates nothing, returns null from the indexer and
 * renders as the literal "Stub". A non-stub instance keeps items in the order they were added, and
 * BuildText writes each item's ToString on its own line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class ItemCollection3 : IReadOnlyCollection<IDisplayNamed>, IEnumerable<IDisplayNamed>, IEnumerable
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool isStub;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<IDisplayNamed> items = new List<IDisplayNamed>();

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ItemCollection3 Stub = new ItemCollection3(true);

    private ItemCollection3(bool isStub)
    {
        this.isStub = isStub;
    }

    public bool IsStub()
    {
        return isStub;
    }

    public void Add(IDisplayNamed error)
    {
        // The stub check comes before the null check, so adding null to the stub does not throw.
        if (isStub)
        {
            return;
        }
        if (error == null)
        {
            throw new ArgumentNullException("error");
        }
        items.Add(error);
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public IDisplayNamed this[int index]
    {
        get
        {
            // A stub returns null for any index, even a negative one; otherwise an out-of-range
            // index throws from the list.
            if (isStub)
            {
                return null;
            }
            return items[index];
        }
    }

    public IEnumerator<IDisplayNamed> GetEnumerator()
    {
        if (isStub)
        {
            return new List<IDisplayNamed>().GetEnumerator();
        }
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count
    {
        get
        {
            if (isStub)
            {
                return 0;
            }
            return items.Count;
        }
    }

    public string BuildText()
    {
        if (isStub)
        {
            return "Stub";
        }
        // The builder is rented from a pool and handed back through Return, which also yields the
        // finished text.
        StringBuilder stringBuilder = StringBuilderPool2.Rent();
        foreach (IDisplayNamed item in items)
        {
            stringBuilder.AppendLine(item.ToString());
        }
        return StringBuilderPool2.Return(stringBuilder);
    }
}
