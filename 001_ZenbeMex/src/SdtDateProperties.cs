/*
 * Holds the settings of a date content control: locale, display format, calendar, stored date and
 * storage format. The setters for locale, format and date raise the change flag only when the
 * value differs. The calendar and storage-format setters never touch the flag, and only an
 * explicit IsChanged(false) clears it.
 */
using System;
using ZenbeMex.Markup;

/// <summary>
/// Represents a date picker control.
/// </summary>
internal sealed class SdtDateProperties : SdtNodeBase
{
    internal override SdtType GetSdtType()
    {
        return SdtType.Date;
    }

    internal int LocaleId()
    {
        return localeId;
    }

    internal void LocaleId(int value)
    {
        if (this.localeId != value)
            IsChanged(true);

        this.localeId = value;
    }

    internal string DateFormat()
    {
        return dateFormat;
    }

    internal void DateFormat(string value)
    {
        // Strings compare by value here, so null and an empty format count as different and
        // switching between them marks a change.
        if (this.dateFormat != value)
            IsChanged(true);

        dateFormat = value;
    }

    internal SdtCalendarType CalendarType()
    {
        return calendarType;
    }

    internal void CalendarType(SdtCalendarType value)
    {
        // Unlike the locale, format and date setters, this one does not mark the properties as
        // changed.
        this.calendarType = value;
    }

    internal DateTime FullDate()
    {
        return fullDate;
    }

    internal void FullDate(DateTime value)
    {
        if (this.fullDate != value)
            IsChanged(true);

        fullDate = value;
    }

    internal SdtDateStorageFormat StorageFormat()
    {
        return storageFormat;
    }

    internal void StorageFormat(SdtDateStorageFormat value)
    {
        storageFormat = value;
    }

    internal bool IsChanged()
    {
        return isChanged;
    }

    internal void IsChanged(bool value)
    {
        // Setting false is the only way the flag is ever cleared.
        isChanged = value;
    }

    private SdtCalendarType calendarType;
    private string dateFormat = string.Empty;
    private DateTime fullDate = DateTime.MinValue;
    private int localeId = -1;

    private SdtDateStorageFormat storageFormat = SdtDateStorageFormat.DateTime;

    private bool isChanged;
}
