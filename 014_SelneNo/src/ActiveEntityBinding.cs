/*
 * Holds one nullable settings object and registers a single ActionBinding for it under the name
 * ColorIndex, whose getter calls GetActiveEntity and whose setter casts the incoming object
 * through SetActiveEntityObject.
 */
using System;

internal sealed class ActiveEntityBinding : PropertyContainer
{
    private NullableSettings2 activeEntity;

    public ActiveEntityBinding()
    {
        entries.Add(new ActionBinding(new ValueFactory<object>(() => GetActiveEntity()), new Action<object>(SetActiveEntityObject), typeof(NullableSettings2), new string[] { "ColorIndex" }));
    }

    public NullableSettings2 GetActiveEntity()
    {
        return activeEntity;
    }

    public void SetActiveEntity(NullableSettings2 value)
    {
        activeEntity = value;
    }

    private void SetActiveEntityObject(object value)
    {
        SetActiveEntity((NullableSettings2) value);
    }
}
