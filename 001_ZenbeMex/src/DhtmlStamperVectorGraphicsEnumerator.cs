/// <summary>
/// Singleton factory for RunList values and EscapeToken objects. The empty value is RunList.Empty,
/// text parses through RunList.FromString, and tokens are made empty, from an int, or from a value
/// cast to RunList, so any other value type throws InvalidCastException. A value is empty when it
/// is null or has zero length, and the static IsEmpty reuses that same interface method.
/// </summary>
internal sealed class DhtmlStamperVectorGraphicsEnumerator : IObjectFactory
{
    private DhtmlStamperVectorGraphicsEnumerator()
        {
        }

    internal static readonly DhtmlStamperVectorGraphicsEnumerator Instance = new DhtmlStamperVectorGraphicsEnumerator();

    private static IObjectFactory GetInstance()
    {
        return Instance;
    }

    #region IObjectFactory Members
    ValueBase IObjectFactory.GetEmpty()
    {
        return RunList.Empty;
    }

    bool IObjectFactory.IsEmpty(ValueBase value)
    {
        return (value == null) || (value.GetLength() == 0);
    }

    ValueBase IObjectFactory.Parse(string text)
    {
        return RunList.FromString(text);
    }

    IToken IObjectFactory.CreateObject()
    {
        return new EscapeToken();
    }

    public IToken CreateObjectFromValue(ValueBase value)
    {
        return new EscapeToken((RunList)value);
    }

    IToken IObjectFactory.CreateObject(int value)
    {
        return new EscapeToken(value);
    }
    #endregion

    internal static bool IsEmpty(RunList value)
    {
        return GetInstance().IsEmpty(value);
    }
}
