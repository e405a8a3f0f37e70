/*
 * Tracks an owner command and a revision number for an indexed, optionally named slot, and calls
 * the subscribed handlers whenever an update changes them. Subscriptions are merged into one
 * multicast delegate through compare-and-swap loops rather than a lock. One Update overload
 * compares against the stored owner and revision; the other bumps the revision every time. Both
 * report whether the handlers ran without an exception.
 */
using System;
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Threading;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttributeDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.DataTypes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.FileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Objects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Xrecord;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.XrecordOrFileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Enums;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Insert;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectReactor;
using ZenviNor.FileFormats.Cad.CadObjects.OldDimension;
using ZenviNor.FileFormats.Cad.CadObjects.Tolerance;
using ZenviNor.FileFormats.Cad.CadObjects.UniformResource;
using ZenviNor.FileFormats.Cad.CadObjects.XRefs;
using ZenviNor.FileFormats.Cad.ExplodingStrategies;
using ZenviNor.Internal.Ms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

internal sealed class StateChangeNotifier
{
    private string name;
    private PathCommand owner;
    private int revision;
    private int index;
    private ElementHandler2 handlers;
    private ElementHandler2 lastHandler;

    internal StateChangeNotifier(int index)
    {
        this.index = index;
    }

    internal StateChangeNotifier(string name, int index) : this(index)
    {
        this.name = name;
    }

    /// <summary>
    /// Reads the current delegate, builds the combined one, and installs it only if the field still
    /// holds the value that was read. If another thread swapped the field in the meantime,
    /// CompareExchange returns that newer value and the loop retries with it. Combining with a null
    /// field yields just the handler.
    /// </summary>
    private void AddHandler(ElementHandler2 handler)
    {
        ElementHandler2 current = this.handlers;
        ElementHandler2 expected;
        do
        {
            expected = current;
            ElementHandler2 combined = (ElementHandler2)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange(ref this.handlers, combined, expected);
        } while ((object)current != (object)expected);
    }

    /// <summary>
    /// Uses the same retry loop as AddHandler; removing a handler that is not subscribed leaves the
    /// delegate unchanged.
    /// </summary>
    private void RemoveHandler(ElementHandler2 handler)
    {
        ElementHandler2 current = this.handlers;
        ElementHandler2 expected;
        do
        {
            expected = current;
            ElementHandler2 reduced = (ElementHandler2)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange(ref this.handlers, reduced, expected);
        } while ((object)current != (object)expected);
    }

    /// <summary>
    /// A null or empty name falls back to a fixed resource string.
    /// </summary>
    public string GetName()
    {
        if (string.IsNullOrEmpty(name))
        {
            return ResourceStrings2.GetString(-923745684);
        }
        return name;
    }

    public PathCommand GetOwner()
    {
        return owner;
    }

    public int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        index = value;
    }

    public int GetRevision()
    {
        return revision;
    }

    internal void SetRevision(int value)
    {
        revision = value;
    }

    internal ElementHandler2 GetLastHandler()
    {
        return lastHandler;
    }

    internal void SetLastHandler(ElementHandler2 handler)
    {
        lastHandler = handler;
    }

    /// <summary>
    /// Notifies only on a change. With revision 4 and owner A, Update(A, 4) returns false without
    /// calling handlers, while Update(A, 5) or Update(B, 4) stores the new pair and notifies. A
    /// false result can also mean that a handler threw.
    /// </summary>
    internal bool Update(PathCommand command, int newRevision)
    {
        if (revision != newRevision || command != owner)
        {
            revision = newRevision;
            owner = command;
            return NotifyHandlers();
        }
        return false;
    }

    /// <summary>
    /// Always increments the revision and notifies, even when command is already the owner.
    /// </summary>
    internal bool Update(PathCommand command)
    {
        revision++;
        owner = command;
        return NotifyHandlers();
    }

    /// <summary>
    /// Null handlers are ignored; a non-null one is recorded as the last handler before it is
    /// combined in.
    /// </summary>
    internal void Subscribe(ElementHandler2 handler)
    {
        if (handler != null)
        {
            SetLastHandler(handler);
            AddHandler(handler);
        }
    }

    /// <summary>
    /// Handlers receive this notifier as their argument. An exception from any handler stops the
    /// rest of the invocation list, is written to the console and makes the result false. With no
    /// handlers the result is true.
    /// </summary>
    private bool NotifyHandlers()
    {
        try
        {
            if (handlers != null)
            {
                handlers(this);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ResourceStrings2.GetString(-923745667) + ex.Message);
            return false;
        }
        return true;
    }
}
