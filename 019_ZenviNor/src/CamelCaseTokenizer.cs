/*
 * Splits a string into runs of lowercase and non-lowercase characters, enumerated as CaseToken
 * objects that keep the run's case and text. MoveNext starts a token at the next character and
 * extends it while each following character has the same lowercase status. So "parseXMLFile"
 * yields "parse", "XMLF", "ile", and digits or symbols count as non-lowercase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class CamelCaseTokenizer : IEnumerator<CamelCaseTokenizer.CaseToken>, IDisposable, IEnumerator
{
	private string _text;

	private int _position;

	private int _length;

	private CaseToken _current;

	public CamelCaseTokenizer(string text)
	{
		_position = -1;
		_text = text;
		_length = text.Length;
	}

	public void Dispose()
	{
		_text = null;
	}

	public bool MoveNext()
	{
		// Stops once the last character is consumed; an empty string gives -1 == -1, so it yields
		// no tokens.
		if (_position == _length - 1)
		{
			return false;
		}
		_position++;
		char c = _text[_position];
		_current = new CaseToken(char.IsLower(c));
		_current.AppendChar(c);
		char next;
		while (TryPeek(out next))
		{
			bool isLower = char.IsLower(next);
			// Breaks exactly when one of the two characters is lowercase and the other is not.
			if (!(_current.IsLowerCase() & isLower) && (_current.IsLowerCase() || isLower))
			{
				break;
			}
			_position++;
			_current.AppendChar(next);
		}
		return true;
	}

	private bool TryPeek(out char next)
	{
		int index = _position + 1;
		if (index < _length)
		{
			next = _text[index];
			return true;
		}
		next = '\0';
		return false;
	}

	public void Reset()
	{
		_position = -1;
		_current = null;
	}

	public CaseToken Current
	{
		get
		{
			return _current;
		}
	}

	object IEnumerator.Current
	{
		get
		{
			return Current;
		}
	}

	public sealed class CaseToken
	{
		private bool _isLowerCase;

		private StringBuilder _text = new StringBuilder();

		public CaseToken(bool isLowerCase)
		{
			_isLowerCase = isLowerCase;
		}

		internal void AppendChar(char c)
		{
			_text.Append(c);
		}

		public bool IsLowerCase()
		{
			return _isLowerCase;
		}

		public string GetText()
		{
			return _text.ToString();
		}
	}
}
