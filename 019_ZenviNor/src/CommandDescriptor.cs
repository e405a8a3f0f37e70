/*
 * Bundles a command's target factory, callback, argument type and alias names, all fixed by the
 * constructor because every setter is private.
 */
using System;

internal sealed class CommandDescriptor
{
    private ResultFactory2<object> target;
    private Action<object> callback;
    private string[] aliases;
    private Type argType;

    public CommandDescriptor(ResultFactory2<object> target, Action<object> callback, Type argType, params string[] aliases)
    {
        SetTarget(target);
        SetCallback(callback);
        SetArgType(argType);
        // A null aliases argument is replaced by an empty array, so GetAliases never returns null.
        SetAliases(aliases != null ? aliases : new string[0]);
    }

    public ResultFactory2<object> GetTarget()
    {
        return target;
    }

    private void SetTarget(ResultFactory2<object> target)
    {
        this.target = target;
    }

    public Action<object> GetCallback()
    {
        return callback;
    }

    private void SetCallback(Action<object> callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// Returns the stored array itself, so changing its elements changes this descriptor's aliases.
    /// </summary>
    public string[] GetAliases()
    {
        return aliases;
    }

    private void SetAliases(string[] aliases)
    {
        this.aliases = aliases;
    }

    public Type GetArgType()
    {
        return argType;
    }

    private void SetArgType(Type argType)
    {
        this.argType = argType;
    }
}
