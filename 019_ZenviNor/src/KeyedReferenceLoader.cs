/*
 * Restores the inherited dataSource from the state entry stored under the constructor's key, and
 * leaves it unchanged when absent.
 */
using System.Collections;

internal sealed class KeyedReferenceLoader : WriteableSettingsBase
{
    private readonly int key;

    public KeyedReferenceLoader(int key)
    {
        this.key = key;
    }

    internal override void LoadState(IDictionary state)
    {
        if (state.Contains(key))
        {
            dataSource = (PropertyValueWriter) state[key];
        }
    }
}
