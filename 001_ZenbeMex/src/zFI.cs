/*
 * Maps names and objects in one direction, chosen at construction: names are registered and
 * resolved to objects, or objects are given sequential numeric names. Only that direction's
 * dictionary is created.
 */
using System.Collections.Generic;

internal sealed class zFI : fFU
{
	private uint lastId;

	private readonly Dictionary<string, object> objectsByName;

	private readonly Dictionary<object, string> namesByObject;

	public zFI(bool byObject)
	{
		if (!byObject)
		{
			this.objectsByName = new Dictionary<string, object>();
		}
		else
		{
			this.namesByObject = new Dictionary<object, string>((IEqualityComparer<object>)cFM.v());
		}
	}

	public override void fFUiFv(string name, object value)
	{
		if (!kFN.v(this.objectsByName, name, value))
		{
			qFI.I(name);
		}
	}

	public override string fFUiFc(object value, out bool found)
	{
		string text;
		if (this.namesByObject.TryGetValue(value, out text))
		{
			found = true;
		}
		else
		{
			// Numbering starts at 1: the first unseen object gets "1", the next "2", and a repeat
			// gets its stored name back.
			this.lastId++;
			text = this.lastId.ToString();
			this.namesByObject.Add(value, text);
			found = false;
		}
		return text;
	}

	public override object fFUiFt(string name)
	{
		object result = default(object);
		// A missing name leaves result null, which is returned if qFI.K returns.
		if (!this.objectsByName.TryGetValue(name, out result))
		{
			qFI.K(name);
		}
		return result;
	}
}
