/*
 * Loads dataSource from a state dictionary, first under the bare key and then under that key with
 * a resource-string prefix. If neither key is present, dataSource is left unchanged.
 */
using System.Collections;

internal sealed class NavigateAction : WriteableSettingsBase
{
    private readonly string m_key;
    public NavigateAction(string key)
    {
        m_key = key;
    }
    internal override void LoadState(IDictionary state)
    {
        if (state.Contains(m_key))
        {
            dataSource = (PropertyValueWriter)state[m_key];
        }
        else if (state.Contains(ResourceStrings2.GetString(-923331296) + m_key))
        {
            dataSource = (PropertyValueWriter)state[ResourceStrings2.GetString(-923331296) + m_key];
        }
    }
}
