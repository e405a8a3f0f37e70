/*
 * Holds word-processing protection options: a lock flag, lock type, password and page numbers.
 * Page numbers are copied on both set and get, so callers never share the stored array, and each
 * must be at least 1.
 */
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Options.WordProcessing;

internal sealed class ProtectionSettings : OfficeShapeSettings
{
    private int[] m_pageNumbers;
    private bool m_isLocked;
    private WordProcessingLockType m_lockType;
    private string m_password;

    public bool GetLocked()
    {
        return m_isLocked;
    }

    public void SetLocked(bool value)
    {
        m_isLocked = value;
    }

    public WordProcessingLockType GetLockType()
    {
        return m_lockType;
    }

    public void SetLockType(WordProcessingLockType value)
    {
        m_lockType = value;
    }

    public string GetPassword()
    {
        return m_password;
    }

    public void SetPassword(string value)
    {
        m_password = value;
    }

    public int[] GetPageNumbers()
    {
        // Null means no page numbers were set and is returned as null rather than as an empty
        // array.
        if (m_pageNumbers == null)
            return null;

        var clone = new int[m_pageNumbers.Length];
        for (int i = 0; i < m_pageNumbers.Length; i++)
            clone[i] = m_pageNumbers[i];

        return clone;
    }

    public void SetPageNumbers(int[] value)
    {
        if (value == null)
        {
            m_pageNumbers = null;
            return;
        }

        var clone = new int[value.Length];
        for (int i = 0; i < value.Length; i++)
            clone[i] = value[i];

        // Validation runs on the copy before it is stored, so a value below 1 throws and leaves
        // the previous array in place.
        for (int i = 0; i < clone.Length; i++)
            ArgumentGuard2.RequireGreaterThanOrEqual("PageNumbers", clone[i], 1);

        m_pageNumbers = clone;
    }
}
