/*
 * Holds nine independent unsigned 32-bit values, each behind a plain getter and setter with no
 * validation, so any value from 0 to UInt32.MaxValue is stored and returned unchanged.
 */
using System;

internal sealed class HeaderFields
{
    /// <summary>
    /// Each value lives in its own field, so setting one leaves the other eight untouched.
    /// </summary>
    private UInt32 m_firstValue;
    private UInt32 m_secondValue;
    private UInt32 m_thirdValue;
    private UInt32 m_fourthValue;
    private UInt32 m_fifthValue;
    private UInt32 m_sixthValue;
    private UInt32 m_seventhValue;
    private UInt32 m_eighthValue;
    private UInt32 m_ninthValue;

    /// <summary>
    /// Assigns nothing, so all nine values start at zero, the default for UInt32 fields, until
    /// their setters run.
    /// </summary>
    public HeaderFields()
    {
    }

    public UInt32 GetFirstValue()
    {
        return m_firstValue;
    }

    public void SetFirstValue(UInt32 value)
    {
        m_firstValue = value;
    }

    public UInt32 GetSecondValue()
    {
        return m_secondValue;
    }

    public void SetSecondValue(UInt32 value)
    {
        m_secondValue = value;
    }

    public UInt32 GetThirdValue()
    {
        return m_thirdValue;
    }

    public void SetThirdValue(UInt32 value)
    {
        m_thirdValue = value;
    }

    public UInt32 GetFourthValue()
    {
        return m_fourthValue;
    }

    public void SetFourthValue(UInt32 value)
    {
        m_fourthValue = value;
    }

    public UInt32 GetFifthValue()
    {
        return m_fifthValue;
    }

    public void SetFifthValue(UInt32 value)
    {
        m_fifthValue = value;
    }

    public UInt32 GetSixthValue()
    {
        return m_sixthValue;
    }

    public void SetSixthValue(UInt32 value)
    {
        m_sixthValue = value;
    }

    public UInt32 GetSeventhValue()
    {
        return m_seventhValue;
    }

    public void SetSeventhValue(UInt32 value)
    {
        m_seventhValue = value;
    }

    public UInt32 GetEighthValue()
    {
        return m_eighthValue;
    }

    public void SetEighthValue(UInt32 value)
    {
        m_eighthValue = value;
    }

    public UInt32 GetNinthValue()
    {
        return m_ninthValue;
    }

    public void SetNinthValue(UInt32 value)
    {
        m_ninthValue = value;
    }
}
