/*
 * Serializable style node carrying a required name and a flag, with the vertical setting passed to
 * the base. The public constructor rejects a null name, while the parameterless one marked for the
 * serializer leaves the name null and both flags false.
 */
using System;

[Configuration(FormatKind.OptIn)]
internal sealed class KeyHolder : StyleNode2
{
    private string name;
    private bool flag;

    public KeyHolder(string name, bool isVertical = false, bool flag = false) : base(isVertical)
    {
        if (name == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522692961));
        }

        Name = name;
        Flag = flag;
    }

    [DefaultConstructor]
    private protected KeyHolder() : base(false)
    {
    }

    [Serialized]
    public string Name
    {
        get
        {
            return name;
        }
        private set
        {
            name = value;
        }
    }

    [Serialized]
    public bool Flag
    {
        get
        {
            return flag;
        }
        private set
        {
            flag = value;
        }
    }

    /// <summary>
    /// Builds a new KeyHolder with the same name, vertical setting and flag instead of returning
    /// this instance.
    /// </summary>
    public override DataNode AsSelf()
    {
        return new KeyHolder(Name, IsVertical, Flag);
    }

    public override string ToString()
    {
        // Null for an instance made by the parameterless constructor whose name was never set.
        return Name;
    }
}
