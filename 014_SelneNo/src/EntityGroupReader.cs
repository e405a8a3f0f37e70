/*
 * Reads a group of CAD values. ReadGroup takes a code-2 value as the group name, then pulls values
 * from the container until it reaches code 0 or the next code 2. Each value it pulls is appended
 * to the members list, except a code-102 value, which is handed to GetViewport().aphz; aphz then
 * supplies the next value to test.
 */
using System.Collections.Generic;

[LabelAttribute]
internal sealed class EntityGroupReader : CadDocumentBase
{
    private string groupName;
    private List<CadEntityValue> members;

    public EntityGroupReader()
        : base()
    {
        members = new List<CadEntityValue>();
    }

    public string GetGroupName()
    {
        return groupName;
    }

    public void SetGroupName(string value)
    {
        groupName = value;
    }

    public List<CadEntityValue> GetMembers()
    {
        return members;
    }

    public void SetMembers(List<CadEntityValue> value)
    {
        members = value;
    }

    internal CadEntityValue ReadGroup(IPageContainer container, CadEntityValue value, string name)
    {
        CadEntityValue current = value;
        if (current.GetCode() == 2)
        {
            SetGroupName(current.GetRawValue());
            current = container.GetHeader();
            while (current.GetCode() != 0 && current.GetCode() != 2)
            {
                if (current.GetCode() == 102)
                {
                    current = GetViewport().aphz(container, current, name);
                }
                else
                {
                    GetMembers().Add(current);
                    current = container.GetHeader();
                }
            }
        }

        // The value that stopped the loop comes back unconsumed for the caller to handle, and a
        // first value other than code 2 is returned untouched.
        return current;
    }
}
