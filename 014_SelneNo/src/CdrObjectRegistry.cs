/*
 * Maps numeric CDR record identifiers to the object types that represent them, and creates a new
 * instance for a given identifier. Most keys are four-byte chunk tags packed into an int. The
 * small shape ids are numbered differently depending on the file version. The constructor fills
 * the table for a fixed version, and RegisterObjects rebuilds it when the real version is known.
 * The map is a JSON-serialized member, so a registry can be persisted and restored with Json.NET.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Objects;
using Newtonsoft.Json;

/// <summary>
/// Represents CDR object storage serialization
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CdrObjectRegistry
{
    /// <summary>
    /// Opted in to serialization even though it is private, because the class uses
    /// MemberSerialization.OptIn.
    /// </summary>
    [JsonProperty]
    private Dictionary<int, Type> objects = new Dictionary<int, Type>();

    [JsonConstructor]
    internal CdrObjectRegistry()
    {
        // Always starts with the table for version 1700, which falls in the version 400 and above
        // branch. Callers that read an older file must call RegisterObjects again with that file's
        // version.
        this.RegisterObjects(1700);
    }

    public bool IsBitmapRecord(int id)
    {
        // An unknown id gives false instead of throwing a KeyNotFoundException.
        if (!this.objects.ContainsKey(id)) return false;
        // Compares exact types, so only ids mapped to CdrBmp count. Ids mapped to CdrBitmap or
        // CdrPattern give false.
        return this.objects[id] == typeof(CdrBmp);
    }

    internal void RegisterObjects(int version)
    {
        // Clearing first lets the method run more than once. Otherwise Dictionary.Add would throw
        // on the keys the previous call left behind.
        this.objects.Clear();
        this.objects.Add(0x6E737276, typeof(CdrVersion));//vrsn
        this.objects.Add(0x6766636D, typeof(CdrMcfg));//mcfg
        this.objects.Add(0x646C6966, typeof(CdrFill));//fild
        // Two tags can share a type, as fild and fill do here. Only the keys must be unique.
        this.objects.Add(0x6C6C6966, typeof(CdrFill));//fill
        this.objects.Add(0x6C74756F, typeof(CdrOutline));//outl
        this.objects.Add(0x74727261, typeof(CdrArrow));//arrt
        this.objects.Add(0x77727261, typeof(CdrArrow));//arrw
        this.objects.Add(0x78727261, typeof(CdrArrow));//arrx
        this.objects.Add(0x786F6262, typeof(CdrBbox));//bbox
        this.objects.Add(0x7862626F, typeof(CdrBbox));//obbx
        this.objects.Add(0x61646F6C, typeof(CdrListObjects));//loda
        this.objects.Add(0x6A626F6C, typeof(CdrListObjects));//lobj
        this.objects.Add(0x74647070, typeof(CdrNurbsCurve));//ppdt
        this.objects.Add(0x64667274, typeof(CdrTransforms));//trfd
        this.objects.Add(0x20706D62, typeof(CdrBmp));//"bmp "
        this.objects.Add(0x32656C6F, typeof(CdrBitmap));//ole2
        this.objects.Add(0x6C697466, typeof(CdrFillTransform));//ftil

        this.objects.Add(0x746E6F66, typeof(CdrFont));//font
        this.objects.Add(0x646E7073, typeof(CdrSpread));//spnd
        this.objects.Add(0x746C7473, typeof(CdrStyle));//stlt
        this.objects.Add(0x6D737874, typeof(CdrText));//txsm
        this.objects.Add(0x74617076, typeof(CdrVectorPattern));//vpat
        this.objects.Add(0x66706D62, typeof(CdrPattern));//bmpf
        this.objects.Add(11000, typeof(CdrPolygonTransform));
        this.objects.Add(0x50534944, typeof(CdrDisp));//DISP
        this.objects.Add(0x73676C66, typeof(CdrFlgs));//flgs
        this.objects.Add(0x64636369, typeof(CdrIcc));//iccd
        this.objects.Add(0x64797473, typeof(CdrStyd));//styd
        this.objects.Add(0x61746475, typeof(CdrUdta));//udta
        this.objects.Add(0x72646975, typeof(CdrUserPalette));//uidr
        this.objects.Add(0x6A747874, typeof(CdrPageObject));//txtj
        this.objects.Add(5000, typeof(CdrGraphicItem));

        // Shape ids move up by one from version 400. For example, id 1 creates a CdrEllipse when
        // the version is 300 but a CdrRectangle when it is 1700. Id 0 is only known below 400.
        if (version < 400)
        {
            this.objects.Add(0, typeof(CdrRectangle));
            this.objects.Add(1, typeof(CdrEllipse));
            this.objects.Add(2, typeof(CdrCurve));
            this.objects.Add(3, typeof(CdrArtisticText));
            this.objects.Add(4, typeof(CdrBezierObject));
            this.objects.Add(5, typeof(CdrParagraph));
        }
        else
        {
            this.objects.Add(1, typeof(CdrRectangle));
            this.objects.Add(2, typeof(CdrEllipse));
            this.objects.Add(3, typeof(CdrCurve));
            this.objects.Add(4, typeof(CdrArtisticText));
            this.objects.Add(5, typeof(CdrBezierObject));
            this.objects.Add(6, typeof(CdrParagraph));
        }

        // Ids 37 and 20 are registered in both branches and do not collide with either range of
        // shape ids.
        this.objects.Add(37, typeof(CdrPathObject));
        this.objects.Add(20, typeof(CdrPolygon));
    }

    internal SelneNo.FileFormats.Cdr.Objects.CdrObject CreateObject(int id)
    {
        // An unregistered id gives null, so callers must check for null before using the result.
        if (!this.objects.ContainsKey(id)) return null;
        // Activator.CreateInstance needs a parameterless constructor on the registered type, and
        // each call builds a fresh object.
        return (SelneNo.FileFormats.Cdr.Objects.CdrObject)Activator.CreateInstance(this.objects[id]);
    }
}
