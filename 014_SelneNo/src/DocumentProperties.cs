/*
 * Holds descriptive document metadata as ten strings and three timestamps, each behind a plain
 * getter and setter with no validation, trimming or change notification.
 */
using System;

internal sealed class DocumentProperties
{
	/// <summary>
	/// All string fields start as null, and the getters return null until the matching setter runs.
	/// </summary>
	private string title;

	private string author;

	private string subject;

	private string keywords;

	private string comments;

	private string company;

	private string manager;

	private string category;

	private string revision;

	private string application;

	/// <summary>
	/// DateTime.MinValue equals the default value of DateTime, so the three timestamps read as
	/// MinValue until they are set.
	/// </summary>
	private DateTime createdAt = DateTime.MinValue;

	private DateTime modifiedAt = DateTime.MinValue;

	private DateTime printedAt = DateTime.MinValue;

	public DocumentProperties()
	{
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetAuthor()
	{
		return author;
	}

	public void SetAuthor(string value)
	{
		author = value;
	}

	public string GetKeywords()
	{
		return keywords;
	}

	public void SetKeywords(string value)
	{
		keywords = value;
	}

	public string GetSubject()
	{
		return subject;
	}

	public void SetSubject(string value)
	{
		subject = value;
	}

	public string GetComments()
	{
		return comments;
	}

	public void SetComments(string value)
	{
		comments = value;
	}

	public string GetCompany()
	{
		return company;
	}

	public void SetCompany(string value)
	{
		company = value;
	}

	public string GetManager()
	{
		return manager;
	}

	public void SetManager(string value)
	{
		manager = value;
	}

	public string GetCategory()
	{
		return category;
	}

	public void SetCategory(string value)
	{
		category = value;
	}

	public string GetRevision()
	{
		return revision;
	}

	public void SetRevision(string value)
	{
		revision = value;
	}

	public string GetApplication()
	{
		return application;
	}

	public void SetApplication(string value)
	{
		application = value;
	}

	public DateTime GetCreatedAt()
	{
		return createdAt;
	}

	public void SetCreatedAt(DateTime value)
	{
		createdAt = value;
	}

	public DateTime GetModifiedAt()
	{
		return modifiedAt;
	}

	public void SetModifiedAt(DateTime value)
	{
		modifiedAt = value;
	}

	public DateTime GetPrintedAt()
	{
		return printedAt;
	}

	public void SetPrintedAt(DateTime value)
	{
		printedAt = value;
	}
}
