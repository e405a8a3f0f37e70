/*
 * Holds eight optional shape values, each paired with a presence flag in a dictionary keyed by the
 * FieldKeys entries. A setter stores its value, marks the key present and sets the changed flag. A
 * getter throws ArgumentException until its key has been set, and the matching presence property
 * or IsKeyPresent lets callers check first. The instance id, the marked flag and the changed flag
 * sit beside the values and are not tracked by key.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed class ShapeParameters
{
    private readonly Guid instanceId;
    /// <summary>
    /// Sized from the static FieldKeys array, which is already filled when any instance initializer
    /// runs.
    /// </summary>
    private readonly Dictionary<string, bool> presentFields = new Dictionary<string, bool>(FieldKeys.Length);
    /// <summary>
    /// Each property uses one of these eight keys, so once the constructor has added them the
    /// indexer reads in the getters always find an entry.
    /// </summary>
    internal static readonly string[] FieldKeys = new string[]
    {
        StringDecoder.DecodeString(312513913),
        StringDecoder.DecodeString(312513875),
        StringDecoder.DecodeString(312513794),
        StringDecoder.DecodeString(312513838),
        StringDecoder.DecodeString(312513844),
        StringDecoder.DecodeString(312513757),
        StringDecoder.DecodeString(312513763),
        StringDecoder.DecodeString(312513673),
    };
    private bool isShapeInvalidated;
    private int originIndex;
    private int originType;
    private double originResolution;
    private QuadRect originShapeBox;
    private RectangleCorners originRadiiRectangle;
    private double[] originBoxCorners;
    private AffineMatrix transform;
    private bool isMarked;
    private bool isChanged;

    [Obsolete]
    public ShapeParameters(bool isInvalidated, int originIndex)
        : this()
    {
        // Runs after the parameterless constructor has added every key as false; it marks only the
        // invalidated and origin index flags and, unlike the property setters, leaves the changed
        // flag false.
        this.presentFields[StringDecoder.DecodeString(312513875)] = true;
        this.isShapeInvalidated = isInvalidated;
        this.presentFields[StringDecoder.DecodeString(312513913)] = true;
        this.originIndex = originIndex;
    }

    public ShapeParameters()
    {
        // Each instance gets a new Guid, so two objects holding the same values still have
        // distinct ids.
        this.instanceId = Guid.NewGuid();
        // Every key starts absent, so reading any property before it is set throws.
        foreach (string s in ShapeParameters.FieldKeys)
        {
            this.presentFields.Add(s, false);
        }
    }

    public bool IsShapeInvalidated
    {
        get
        {
            // Presence, not the stored value, decides whether a read succeeds: a field set to
            // false or zero is still readable, while an unset one throws.
            if (!this.presentFields[StringDecoder.DecodeString(312513875)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312513692));
            }

            return this.isShapeInvalidated;
        }

        set
        {
            // Setting any property, even to its current value, marks it present and sets
            // isChanged.
            this.isShapeInvalidated = value;
            this.presentFields[StringDecoder.DecodeString(312513875)] = true;
            this.SetChanged(true);
        }
    }

    public int OriginIndex
    {
        get
        {
            if (!this.presentFields[StringDecoder.DecodeString(312513913)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312513717));
            }

            return this.originIndex;
        }

        set
        {
            // The value is stored before the flag is set, and neither step checks the number, so
            // any int, including a negative one, is accepted.
            this.originIndex = value;
            this.presentFields[StringDecoder.DecodeString(312513913)] = true;
            this.SetChanged(true);
        }
    }

    public int OriginType
    {
        get
        {
            if (!this.presentFields[StringDecoder.DecodeString(312513794)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312513619));
            }

            return this.originType;
        }

        set
        {
            this.originType = value;
            this.presentFields[StringDecoder.DecodeString(312513794)] = true;
            this.SetChanged(true);
        }
    }

    public double OriginResolution
    {
        get
        {
            if (!this.presentFields[StringDecoder.DecodeString(312513838)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312513545));
            }

            return this.originResolution;
        }

        set
        {
            this.originResolution = value;
            this.presentFields[StringDecoder.DecodeString(312513838)] = true;
            this.SetChanged(true);
        }
    }

    public QuadRect OriginShapeBox
    {
        get
        {
            if (!this.presentFields[StringDecoder.DecodeString(312513844)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312513593));
            }

            return this.originShapeBox;
        }

        set
        {
            this.originShapeBox = value;
            this.presentFields[StringDecoder.DecodeString(312513844)] = true;
            this.SetChanged(true);
        }
    }

    public RectangleCorners OriginRadiiRectangle
    {
        get
        {
            if (!this.presentFields[StringDecoder.DecodeString(312513757)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312514539));
            }

            return this.originRadiiRectangle;
        }

        set
        {
            this.originRadiiRectangle = value;
            this.presentFields[StringDecoder.DecodeString(312513757)] = true;
            this.SetChanged(true);
        }
    }

    public AffineMatrix Transform
    {
        get
        {
            if (!this.presentFields[StringDecoder.DecodeString(312513673)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312514459));
            }

            return this.transform;
        }

        set
        {
            this.transform = value;
            this.presentFields[StringDecoder.DecodeString(312513673)] = true;
            this.SetChanged(true);
        }
    }

    /// <summary>
    /// These presence checks go through IsKeyPresent and never throw, unlike the value getters.
    /// </summary>
    public bool IsShapeInvalidatedPresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513875));
        }
    }

    public bool IsOriginIndexPresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513913));
        }
    }

    public bool IsOriginTypePresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513794));
        }
    }

    public bool IsOriginResolutionPresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513838));
        }
    }

    public bool IsOriginRadiiRectanglePresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513757));
        }
    }

    public bool IsOriginShapeBBoxPresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513844));
        }
    }

    public bool IsOriginBoxCornersPresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513763));
        }
    }

    public bool IsTransformPresent
    {
        get
        {
            return this.IsKeyPresent(StringDecoder.DecodeString(312513673));
        }
    }

    public double[] OriginBoxCorners
    {
        get
        {
            // OriginBoxCorners follows the same rule, and its getter returns the stored array
            // reference.
            if (!this.presentFields[StringDecoder.DecodeString(312513763)])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312514480));
            }

            return this.originBoxCorners;
        }

        set
        {
            this.originBoxCorners = value;
            this.presentFields[StringDecoder.DecodeString(312513763)] = true;
            this.SetChanged(true);
        }
    }

    /// <summary>
    /// The marked flag is separate from presence and change tracking, and no property setter
    /// touches it.
    /// </summary>
    internal bool IsMarked()
    {
        return this.isMarked;
    }

    internal void SetMarked(bool value)
    {
        this.isMarked = value;
    }

    internal Guid GetInstanceId()
    {
        return this.instanceId;
    }

    internal bool IsChanged()
    {
        return this.isChanged;
    }

    /// <summary>
    /// No code in this class calls SetChanged(false), so clearing the flag is left to callers.
    /// </summary>
    internal void SetChanged(bool value)
    {
        this.isChanged = value;
    }

    internal bool IsKeyPresent(string variableName)
    {
        // An unknown name returns false instead of throwing, unlike the dictionary indexer used by
        // the getters.
        if (this.presentFields.ContainsKey(variableName))
        {
            return this.presentFields[variableName];
        }

        return false;
    }
}
