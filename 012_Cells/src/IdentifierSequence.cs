/*
 * Holds an object identifier, a reference and an optional sequence of ReferenceUnit items, and
 * converts between that form and a DER sequence. GetInstance turns an ElementSet of two or three
 * elements into an instance through the private constructor. GetIdentity writes the same fields
 * back in the same order, so a parsed sequence re-encodes with its element count unchanged. The
 * public constructors take the parts directly and check that neither the identifier nor the
 * reference is null.
 */
using System;
using System.Collections;

internal sealed class IdentifierSequence : SerializableBase
{
    private readonly ObjectIdentifier identifier;
    private readonly ReferenceInfo reference;
    private readonly ElementSet units;

    /// <summary>
    /// Element 0 must already be an ObjectIdentifier and element 2, if present, an ElementSet,
    /// since both are cast directly. Element 1 goes through ReferenceInfo.GetInstance.
    /// </summary>
    private IdentifierSequence(ElementSet children)
    {
        if (children == null)
        {
            throw new ArgumentNullException("children");
        }

        if (children.Count() < 2 || children.Count() > 3)
        {
            throw new ArgumentException("expects 2 or 3 children, but found " + children.Count().ToString(), "children");
        }

        identifier = (ObjectIdentifier)children[0].GetIdentity();
        reference = ReferenceInfo.GetInstance(children[1].GetIdentity());
        if (children.Count() > 2)
        {
            units = (ElementSet)children[2].GetIdentity();
        }
    }

    /// <summary>
    /// A call with no units still passes an empty array rather than null. The result then stores an
    /// empty sequence and encodes three elements instead of two.
    /// </summary>
    public IdentifierSequence(ObjectIdentifier identifier, ReferenceInfo reference, params ReferenceUnit[] units)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException("package");
        }

        if (reference == null)
        {
            throw new ArgumentNullException("cellRef");
        }

        this.identifier = identifier;
        this.reference = reference;
        if (units != null)
        {
            SerializableBase[] elements = units;
            this.units = new DerSequence(elements);
        }
    }

    public IdentifierSequence(ObjectIdentifier identifier, ReferenceInfo reference, IEnumerable units)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException("package");
        }

        if (reference == null)
        {
            throw new ArgumentNullException("cellRef");
        }

        this.identifier = identifier;
        this.reference = reference;
        if (units != null)
        {
            // Every item is checked before anything is wrapped, so one item of another type
            // rejects the whole collection.
            if (!ReaderHelper.AreAllOfType(units, typeof(ReferenceUnit)))
            {
                throw new ArgumentException("cellUnits", "all objects are not the same type");
            }

            this.units = new DerSequence(ElementCollection.FromEnumerable(units));
        }
    }

    /// <summary>
    /// Null comes back as null and an existing instance is returned as is. Only an ElementSet is
    /// parsed, and any other type throws.
    /// </summary>
    public static IdentifierSequence GetInstance(object obj)
    {
        if (obj == null || obj is IdentifierSequence)
        {
            return (IdentifierSequence)obj;
        }

        if (obj is ElementSet)
        {
            return new IdentifierSequence((ElementSet)obj);
        }

        throw new ArgumentException("Invalid input object. Could not convert " + StreamUtil.GetTypeName(obj), "obj");
    }

    public ObjectIdentifier GetIdentifier()
    {
        return identifier;
    }

    public ReferenceInfo GetReference()
    {
        return reference;
    }

    /// <summary>
    /// A fresh array is built on each call, with every stored element converted through
    /// ReferenceUnit.GetInstance. The result is null when no units were given.
    /// </summary>
    public ReferenceUnit[] GetUnits()
    {
        if (units == null)
        {
            return null;
        }

        ReferenceUnit[] result = new ReferenceUnit[units.Count()];

        for (int i = 0; i < units.Count(); i++)
        {
            result[i] = ReferenceUnit.GetInstance(units[i]);
        }

        return result;
    }

    /// <summary>
    /// The order is identifier, reference, then units, matching the indices the private constructor
    /// reads, so output of GetIdentity can be fed back through GetInstance.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        ElementCollection elements = new ElementCollection(new SerializableBase[]
        {
            identifier,
            reference.GetIdentity()
        });

        if (units != null)
        {
            elements.Add(units.GetIdentity());
        }

        return new DerSequence(elements);
    }
}
