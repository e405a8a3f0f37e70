/// <summary>
/// Models an ASN.1 sequence holding an algorithm followed by up to three optional tagged parts,
/// numbered 0 to 2 by the value Size() returns. FromObject parses an EncodableSequence into the
/// four fields. The getters convert the stored parts into typed arrays on demand, and GetContent
/// encodes the fields back into a DerSequence in a fixed order.
/// </summary>
internal sealed class TaggedSequence5:AsnEncodable
    {

        private readonly ArgumentSet algorithm;
        private readonly V3Certificate explicitTag;
        private readonly EncodableSequence signatures;
        private readonly EncodableSequence items;

        private TaggedSequence5(EncodableSequence seq) 
        {
            algorithm = ArgumentSet.Create(seq[0]);
            // Element 0 must be the algorithm, and every later element is read as a tagged object.
            // A repeated number overwrites the earlier part, and an absent one leaves its field
            // null.
            for (int index = 1; index < seq.GetCount(); index++)
            {
                Asn1TaggedObject tagged = Asn1TaggedObject.GetInstance(seq[index]);
                switch (tagged.Size())
                {
                    case 0:
                        explicitTag = V3Certificate.GetInstance(tagged.GetBaseObject());
                        continue;
                    case 1:
                        signatures = EncodableSequence.FromObject(tagged.GetBaseObject());
                        continue;
                    case 2:
                        items = EncodableSequence.FromObject(tagged.GetBaseObject());
                        continue;
                }
                // Any number other than 0, 1 or 2 stops parsing with this exception.
                throw new System.ArgumentException("unknown tag number: " + tagged.Size(), "seq");
            }
        }

        public static TaggedSequence5 FromObject(object obj)
        {
            if (obj is TaggedSequence5)
            {
                return (TaggedSequence5)obj;
            }
            if (obj is EncodableSequence)
            {
                return new TaggedSequence5((EncodableSequence)obj);
            }
            // Other types throw ArgumentException, and a null argument reaches obj.GetType() and
            // throws NullReferenceException.
            throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
        }

        public ArgumentSet GetAlgorithm()
        {
            return algorithm;
        }

        public V3Certificate GetExplicitTag()
        {
            return explicitTag;
        }

        /// <summary>
        /// Returns null when part 1 was absent; otherwise it builds a new array, converting element
        /// by element, on each call.
        /// </summary>
        public V3Certificate[] GetSignatures()
        {
            if (signatures == null)
            {
                return null;
            }

            V3Certificate[] result = new V3Certificate[signatures.GetCount()];
            for (int index = 0; index != result.Length; index++)
            {
                result[index] = V3Certificate.GetInstance(signatures[index]);
            }
            return result;
        }

        public CertificateRecipients[] GetItems()
        {
            if (items == null)
            {
                return null;
            }

            CertificateRecipients[] result = new CertificateRecipients[items.GetCount()];
            for (int index = 0; index != result.Length; index++)
            {
                result[index] = CertificateRecipients.FromObject(items[index]);
            }
            return result;
        }

        /// <summary>
        /// Parts are written in ascending tag order after the algorithm, so a sequence parsed with
        /// tags out of order is re-encoded sorted. Null parts are omitted.
        /// </summary>
        public override PdfObject GetContent()
        {
            AsnEncodable[] elements = new AsnEncodable[1];
            elements[0] = algorithm;
            ItemList list = new ItemList(elements);
            AddTagged(list, 0, explicitTag);
            AddTagged(list, 1, signatures);
            AddTagged(list, 2, items);
            return new DerSequence(list);
        }

        private void AddTagged(ItemList list, int tagNo, AsnEncodable value) 
        {
            if (value != null)
            {
                list.AddRange(new AsnEncodable[]
                    {
                        new ByteValueEntry(true, tagNo, value)
                    });
            }
        }

    }
