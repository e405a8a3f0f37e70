	/**
	* Implementation of the IetfAttrSyntax attribute syntax
	* <p>
	* <pre>
	*  IetfAttrSyntax ::= SEQUENCE {
	*    policyAuthority [0] GeneralNames OPTIONAL,
	*    values SEQUENCE OF CHOICE {
	*      octets OCTET STRING,
	*      oid OBJECT IDENTIFIER,
	*      string UTF8String
	*    }
	*  }
	* </pre>
	*/
	internal sealed class IetfAttributeSyntax
		: AsnEncodable
	{
		/// <summary>
		/// Stays null when the sequence has no leading policy authority.
		/// </summary>
		internal readonly GeneralNames	policyAuthority;

		internal readonly ItemList		values = new ItemList(new AsnEncodable[0]);
		/// <summary>
		/// Holds the kind shared by all values: 1 octets, 2 object identifier, 3 UTF-8 string, or
		/// -1 when there are no values.
		/// </summary>
		internal int                    valueChoice = -1;

		public IetfAttributeSyntax(

			EncodableSequence seq)
		{
			int i = 0;
			// A leading tagged element is read as an implicitly tagged GeneralNames; an untagged
			// first element is also taken as the authority when the sequence has exactly two
			// elements. The element after it must be the values sequence.
			if (seq[0] is Asn1TaggedObject)
			{
				policyAuthority = GeneralNames.GetInstance((Asn1TaggedObject) seq[0], false);
				i++;
			}
			else if (seq.GetCount() == 2)
			{
				policyAuthority = GeneralNames.GetInstance((object) seq[0]);
				i++;
			}

			if (!(seq[i] is EncodableSequence))
			{
				throw new System.ArgumentException("Non-IetfAttrSyntax encoding");
			}

			seq = (EncodableSequence) seq[i];

			foreach (PdfObject obj in seq)
			{
				int type;
				if (obj is ObjectIdentifier)
				{
					type = 2;
				}
				else if (obj is DerUtf8String)
				{
					type = 3;
				}
				else if (obj is BinaryPartWriter)
				{
					type = 1;
				}
				else
				{	
					throw new System.ArgumentException("Bad value type encoding IetfAttrSyntax");
				}

				// The first value fixes valueChoice; a later value of another kind fails, so a
				// list holding both an OID and a UTF-8 string is rejected.
				if (valueChoice < 0)
				{
					valueChoice = type;
				}

				if (type != valueChoice)
				{
					throw new System.ArgumentException("Mix of value types in IetfAttrSyntax");
				}

				this.values.AddRange(new AsnEncodable[] { obj });
			}
		}

		public GeneralNames Issuer()
		{
			return policyAuthority;
		}

		public int ValueType()
		{
			return valueChoice;
		}

		public object[] GetTypedValues()
		{
			int i;
			// Returns an array typed by valueChoice; with no values, -1 falls to the UTF-8 branch
			// and yields an empty array.
			if (this.ValueType() == 1)
			{
				DerOctets2[] tmp = new DerOctets2[values.Length()];
				for (i = 0; i != tmp.Length; i++)
				{
					tmp[i] = (DerOctets2) values[i];
				}

				return tmp;
			}
			else if (this.ValueType() == 2)
			{
				ObjectIdentifier[] tmp = new ObjectIdentifier[values.Length()];
				for (i = 0; i != tmp.Length; i++)
				{
					tmp[i] = (ObjectIdentifier) values[i];
				}

				return tmp;
			}
			else
			{
				DerUtf8String[] tmp = new DerUtf8String[values.Length()];
				for (i = 0; i != tmp.Length; i++)
				{
					tmp[i] = (DerUtf8String) values[i];
				}

				return tmp;
			}
		}

		public override PdfObject GetContent()
		{
			// Re-encodes in the parsed order: the authority, when present, wrapped in a
			// ByteValueEntry with 0, ahead of the values sequence.
			ItemList v = new ItemList(new AsnEncodable[0]);
			if (policyAuthority != null)
			{
				v.AddRange(new AsnEncodable[] { new ByteValueEntry(0, (AsnEncodable) policyAuthority) });
			}

			v.AddRange(new AsnEncodable[] { new DerSequence(values) });

			return new DerSequence(v);
		}
	}
