/*
 * Holds descriptive document metadata as getter and setter method pairs over private fields: ten
 * strings and three timestamps. The strings start as null and the timestamps start at
 * DateTime.MinValue. No setter validates, trims or converts its input. Each one stores what it is
 * given, and the matching getter returns the last value stored, or the initial value if nothing
 * was set.
 */
using System;

internal sealed class MetadataRecord
{
    #region Private: fields

    private string _xmpTitle;
    private string _xmpAuthor;
    private string _xmpKeywords;
    private string _xmpSubject;
    private string _xmpCreator;
    private string _xmpProducer;
    private string _xmpCompany;
    private string _xmpComments;
    private string _xmpCategory;
    private string _xmpRevision;
    /// <summary>
    /// DateTime cannot be null, so a date that was never set reads as DateTime.MinValue. Test
    /// against that value, not null, to find unset dates.
    /// </summary>
    private DateTime _xmpCreateDate = DateTime.MinValue;
    private DateTime _xmpModifyDate = DateTime.MinValue;
    private DateTime _xmpAccessDate = DateTime.MinValue;

    #endregion
    #region Public: ctors

    public MetadataRecord()
        : base()
    {
    }

    #endregion
    #region Public: clr properties

    public string Title()
    {
        return _xmpTitle;
    }

    /// <summary>
    /// Null and empty strings are stored as given. A getter cannot tell an explicit null from a
    /// field that was never set.
    /// </summary>
    public void Title(string val)
    {
        _xmpTitle = val;
    }

    public string Author()
    {
        return _xmpAuthor;
    }

    public void Author(string val)
    {
        _xmpAuthor = val;
    }

    public string Subject()
    {
        return _xmpSubject;
    }

    public void Subject(string val)
    {
        _xmpSubject = val;
    }

    public string Keywords()
    {
        return _xmpKeywords;
    }

    public void Keywords(string val)
    {
        _xmpKeywords = val;
    }

    public string Creator()
    {
        return this._xmpCreator;
    }
    public void Creator(string val)
    {
        this._xmpCreator = val;
    }

    public string Producer()
    {
        return this._xmpProducer;
    }
    public void Producer(string val)
    {
        this._xmpProducer = val;
    }

    public string Company()
    {
        return this._xmpCompany;
    }
    public void Company(string val)
    {
        this._xmpCompany = val;
    }

    public string Comments()
    {
        return this._xmpComments;
    }
    public void Comments(string val)
    {
        this._xmpComments = val;
    }

    public string Category()
    {
        return this._xmpCategory;
    }
    public void Category(string val)
    {
        this._xmpCategory = val;
    }

    public string Revision()
    {
        return this._xmpRevision;
    }
    public void Revision(string val)
    {
        this._xmpRevision = val;
    }

    public System.DateTime Created()
    {
        return this._xmpCreateDate;
    }
    /// <summary>
    /// Stores the DateTime unchanged, including its Kind. No conversion to UTC or local time
    /// happens here, so callers must agree on which one to use.
    /// </summary>
    public void Created(System.DateTime val)
    {
        this._xmpCreateDate = val;
    }

    public System.DateTime Modified()
    {
        return this._xmpModifyDate;
    }
    public void Modified(System.DateTime val)
    {
        this._xmpModifyDate = val;
    }

    public System.DateTime Accessed()
    {
        return this._xmpAccessDate;
    }
    public void Accessed(System.DateTime val)
    {
        this._xmpAccessDate = val;
    }
    #endregion
}
