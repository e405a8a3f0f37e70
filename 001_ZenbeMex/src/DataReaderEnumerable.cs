/*
 * Lets a data reader be used with foreach, single pass: each step calls Read, and Current is the
 * reader itself.
 */
using System;
using System.Collections;
using System.Data;

internal sealed partial class DataReaderEnumerable : IEnumerable, IEnumerator
{
	internal DataReaderEnumerable(IDataReader reader)
	{
		this.reader = reader;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this;
	}

	bool IEnumerator.MoveNext()
	{
		return this.reader.Read();
	}

	void IEnumerator.Reset()
	{
		throw new NotSupportedException();
	}

	object IEnumerator.Current
	{
		get
		{
			return this.reader;
		}
	}
}
