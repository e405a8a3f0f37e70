/*
 * Enumerable list of entity name strings with a default entry and add, find, lookup and normalize
 * operations. It also offers a three-part insert, a count, index access and a cursor factory.
 */
using System.Collections.Generic;

internal interface IStringList : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
{
	string GetDefault();

	void Add(string entityName);

	string Find(string entityName);

	string Lookup(string entityName);

	string Normalize(string entityStrName);

	void Insert(string entityName, string fullName, string modelName);

	int GetCount();

	string this[int index] { get; }

	IStyleInfo CreateCursor();
}
