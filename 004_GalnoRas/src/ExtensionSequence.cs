using System;

/// <summary>
/// Wraps a sequence whose elements are read as PairedValue values.
/// </summary>
internal sealed class ExtensionSequence : AsnEncodable
{
	/// <summary>
	/// Defines the m_substitute
	/// </summary>
	private readonly EncodableSequence m_substitute;

	/// <summary>
	/// Initializes a new instance of the <see cref="ExtensionSequence"/> class
	/// </summary>
	/// <param name="substitute">The substitute<see cref="EncodableSequence"/></param>
	private ExtensionSequence(EncodableSequence substitute)
	{
		this.m_substitute = substitute;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExtensionSequence"/> class
	/// </summary>
	/// <param name="encodables">The encodables<see cref="PairedValue[]"/></param>
	public ExtensionSequence(params PairedValue[] encodables)
	{
		this.m_substitute = new DerSequence(encodables);
	}

	/// <summary>
	/// The FromObject
	/// </summary>
	/// <param name="obj">The obj<see cref="object"/></param>
	/// <returns>The <see cref="ExtensionSequence"/></returns>
	public static ExtensionSequence FromObject(object obj)
	{
		// An existing wrapper is returned as is; a bare sequence is wrapped by reference.
		if (obj is ExtensionSequence)
			return (ExtensionSequence)obj;

		if (obj is EncodableSequence)
			return new ExtensionSequence((EncodableSequence)obj);

		throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
	}

	/// <summary>
	/// The GetElements
	/// </summary>
	/// <returns>The <see cref="PairedValue[]"/></returns>
	public PairedValue[] GetElements()
	{
		// A fresh array is built on every call, so changing it leaves the sequence untouched.
		var substitute = new PairedValue[m_substitute.GetCount()];
		for (var index = 0; index != substitute.Length; index++)
		{
			substitute[index] = PairedValue.FromObject(m_substitute[index]);
		}
		return substitute;
	}

	/// <summary>
	/// The GetContent
	/// </summary>
	/// <returns>The <see cref="PdfObject"/></returns>
	public override PdfObject GetContent()
	{
		// Returns the wrapped sequence itself.
		return m_substitute;
	}
}
