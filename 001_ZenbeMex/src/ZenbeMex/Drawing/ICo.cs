/*
 * Builds or updates drawing shapes from the attributes of object and ActiveX elements, then
 * attaches OLE data to them. Each method first walks the attribute list in a loop, copying
 * recognised values into locals, and only afterwards looks the shape up through context.hUCiFg by
 * its shape id. d and v create a new inline shape when none is found and mark it as an OLE
 * control, while c returns early instead and marks an existing shape as an OLE object. d and v
 * share one storage step (PCJ, then SCJ.n(), then EUe), which runs only once a storage exists.
 */
using System;

namespace ZenbeMex.Drawing
{
    /// <summary>
    /// RU: Интерпретация типов объектов.
    /// EN: Object type interpretation.
    /// </summary>
    internal static class ICo
    {
        /// <summary>
        /// RU: Создаёт объект рисунка для <object type="...">.
        /// EN: Creates a drawing object for <object type="...">.
        /// </summary>
        internal static Shape d(hUC context)
        {
            Shape shape;
            string name;
            string progId = string.Empty;
            ZG storage = null;
            string dataId = string.Empty;
            string shapeId = string.Empty;
            string value;
            ii part;
            KUb attributes = context.hUCiFv();
            // Any attribute name other than progid, classid or data ends the whole import with
            // ArgumentOutOfRangeException, unlike v and c, which only add a warning and go on.
            while (attributes.I())
            {
                value = attributes.r();
                name = attributes.s();
                if (name == "progid")
                    progId = value;
                else if (name == "classid")
                    shapeId = value;
                else if (name == "data")
                    dataId = value;
                else
                    throw new ArgumentOutOfRangeException(attributes.s());
            }

            // The value of the classid attribute is what serves as the shape id here, and an empty
            // id is still passed to the lookup; a null result falls through to creating a fresh
            // inline shape from hUCiFd.
            shape = (Shape)context.hUCiFg(shapeId);
            if (shape == null)
            {
                shape = new Shape(context.hUCiFd());
                shape.WrapType = WrapType.Inline;
            }
            // The type is set on found and new shapes alike, so a shape found by id is turned into
            // an OLE control here.
            shape.T4(ShapeType.OleControl);

            oUC package = (oUC)context;
            // The data attribute is resolved through hUCiFb, and the part it names supplies the
            // Type and Id attributes that choose the branch below.
            part = package.x(context.hUCiFb(dataId));
            KUb partAttributes = new KUb(part.M());

            string type = partAttributes.O("Type", null);
            string id = partAttributes.O("Id", null);
            // A missing Type reaches the default branch and throws; a missing Id makes new
            // Guid(id) throw in the Link and Package branches.
            switch (type)
            {
                case "Link":
                    // A link is built from the part's M() result, the fixed OLE1.0 name, the
                    // progid and the Guid parsed from Id, without reading any storage part.
                    shape.OleFormat.e(new DUe(part.M(), "OLE1.0", progId, new Guid(id)));
                    break;
                case "Embedded":
                case "Package":
                    // Both branches read the part named by the Storage attribute: Embedded wraps
                    // its K() content directly, while Package starts a storage from the Id Guid
                    // and places that content under /package/1.
                    ii storagePart = package.x(part.O("Storage"));
                    if (type == "Embedded")
                        storage = new ZG(storagePart.K());
                    else
                    {
                        storage = new ZG(new Guid(id));
                        storage.s().c("/package/1", storagePart.K());
                    }
                    // PCJ, built from the progid, and then SCJ.n() each receive the storage's s()
                    // before EUe wraps it with shape.l() to become the shape's OLE format; v
                    // repeats this same order.
                    PCJ schema = new PCJ(progId);
                    schema.d(storage.s());
                    SCJ.n().d(storage.s());
                    shape.OleFormat.e(new EUe(shape.l(), storage.s()));
                    break;
                case "OLE1Native":
                    // OLE1Native is reported as data loss through Y, and the shape is still
                    // returned, only without OLE format data.
                    attributes.Y(WarningType.DataLoss, WarningSource.Shapes, string.Format(
                        "An object with type element \"{0}\" was not imported, because it is not supported.", attributes.s()));
                    break;
                default:
                    throw new InvalidOperationException("Object type is not specified.");
            }
            return shape;
        }

        /// <summary>
        /// RU: Создаёт объект ActiveX.
        /// EN: Creates an ActiveX object.
        /// </summary>
        internal static Shape v(hUC context)
        {
            string name;
            KUb attributes = context.hUCiFv();

            Shape shape;
            ZG storage;

            string classId = string.Empty;
            string instanceId;
            string width;
            string height;
            string value;
            string progId = string.Empty;
            string shapeId = string.Empty;

            width = string.Empty;
            height = string.Empty;
            instanceId = string.Empty;

            // Unlike d, unknown names here only add a MinorFormattingLoss warning through M and
            // the loop goes on; the data attribute is accepted but its value is never used.
            while (attributes.I())
            {
                value = attributes.r();
                name = attributes.s();
                switch (name)
                {
                    case "data":
                        break;
                    case "classid":
                        classId = value;
                        break;
                    case "progid":
                        progId = value;
                        break;
                    case "Id":
                        instanceId = value;
                        break;
                    case "ShapeId":
                        shapeId = value;
                        break;
                    case "OlkOrigWidth":
                        width = value;
                        break;
                    case "OlkOrigHeight":
                        height = value;
                        break;
                    case "LogularLineK":
                    case "EquationTransitionValues":
                        attributes.M(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(
                            "An object with type element \"{0}\" was not imported, because it is not supported.", attributes.s()));
                        break;
                    case "Width":
                    case "Height":
                        attributes.M(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(
                        "An object with type element \"{0}\" was not imported, because it is not supported.", attributes.s()));
                        break;
                    default:
                        if (name != YFP.O(-745914515))
                            attributes.M(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(
                                "An object with type element \"{0}\" was not imported, because it is not supported.", attributes.s()));
                        break;
                }
            }

            // Lookup and fallback match d, but here the ShapeId attribute, not classid, supplies
            // the id.
            shape = (Shape)context.hUCiFg(shapeId);
            if (shape == null)
            {
                shape = new Shape(context.hUCiFd());
                shape.WrapType = WrapType.Inline;
            }
            shape.T4(ShapeType.OleControl);

            // Width and height are applied only when MN.t accepts the text; bu.B3 parses it and
            // ConvertUtil.PixelToPoint converts the result from pixels to points.
            if (MN.t(width))
                shape.Dr(ConvertUtil.PixelToPoint(bu.B3(width)));
            if (MN.t(height))
                shape.hr(ConvertUtil.PixelToPoint(bu.B3(height)));

            storage = null;

            byte[] data;

            // A classid with the FontSite: prefix carries the storage content itself, as Base64
            // text from index 36 onward; any other classid is a key for hUCiFB, and a null result
            // there leaves storage null.
            if (classId.StartsWith("FontSite:", StringComparison.Ordinal))
            {
                classId = classId.Substring(36);
                byte[] buffer = Convert.FromBase64String(classId);

                // Only the FontSite: prefix is removed from the instance id. An empty
                // id gives Guid.Empty.
                if (instanceId.StartsWith("FontSite:", StringComparison.Ordinal))
                    instanceId = instanceId.Substring(9);

                storage = new ZG(new vN(MN.t(instanceId) ? new Guid(instanceId) : Guid.Empty));
                // The decoded bytes go under /package/1, the same path d uses for Package objects.
                storage.s().c("/package/1", new System.IO.MemoryStream(buffer));
            }
            else
            {
                data = context.hUCiFB(classId);
                if (data != null)
                    storage = new ZG(new System.IO.MemoryStream(data));
            }

            // This is the same storage and OLE format sequence as in d; it is skipped entirely
            // when neither branch produced a storage, and the shape keeps no OLE format data.
            if (storage != null)
            {
                PCJ schema = new PCJ(progId);
                schema.d(storage.s());
                SCJ.n().d(storage.s());
                shape.OleFormat.e(new EUe(shape.l(), storage.s()));
            }

            return shape;
        }

        /// <summary>
        /// RU: Читает овладение связано с OleFormat для <object>.
        /// EN: Reads the shape's OleFormat for <object>.
        /// </summary>
        internal static void c(hUC context)
        {
            KUb attributes = context.hUCiFv();
            string name;
            Shape shape;
            ZenbeMex.Drawing.OleFormat oleFormat;
            string[] linkParts;
            PUe oleData;
            string level;
            char digit;
            string progId = null;
            string shapeId = null;
            string moniker = null;
            string relationshipId = null;
            string link = string.Empty;
            bool isLink = false;
            bool autoUpdate = false;
            bool objectFlag = false;

            // Attribute values are gathered first; the flags go through MN.B3 together with the
            // attribute name, and unknown names only add a warning.
            while (attributes.I())
            {
                name = attributes.s();
                switch (name)
                {
                    case "dvAspect":
                        // isLink comes from dvAspect, and it alone decides between the link branch
                        // and the data branch below.
                        isLink = MN.B3(attributes.r(), "dvAspect");
                        break;
                    case "progId":
                        progId = attributes.r();
                        break;
                    case "shapeId":
                        shapeId = attributes.r();
                        break;
                    case "autoUpdate":
                        autoUpdate = MN.B3(attributes.r(), "autoUpdate");
                        break;
                    case "moniker":
                        moniker = attributes.r();
                        break;
                    case "objectId":
                        objectFlag = MN.B3(attributes.r(), "objectId");
                        break;
                    case "r:id":
                        link = attributes.r();
                        break;
                    case "data":
                        relationshipId = attributes.r();
                        break;
                    default:
                        attributes.M(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(
                            "An object with type element \"{0}\" was not imported, because it is not supported.", attributes.s()));
                        break;
                }
            }

            // Unlike d and v, no shape is created: when shapeId finds no shape the method returns
            // before any nested nodes are read.
            shape = (Shape)context.hUCiFg(shapeId);

            if (shape == null)
                return;
            // The existing shape's type becomes OleObject, and AutoUpdate, the objectId flag and
            // any given progId are then written to its OleFormat.
            shape.T4(ShapeType.OleObject);

            oleFormat = shape.OleFormat;
            oleFormat.AutoUpdate = autoUpdate;
            oleFormat.t(objectFlag);
            if (progId != null)
                oleFormat.ProgId = progId;

            if (isLink)
            {
                // A data relationship id, resolved through hUCiFb, overrides any r:id value; with
                // neither present, no source is set.
                if (MN.t(relationshipId))
                    link = context.hUCiFb(relationshipId);
                if (MN.t(link))
                {
                    // There is an old-fashioned link, in this case we should set a path and an item
                    linkParts = link.Split(new char[] { '!' }, 2);
                    // Split with a limit of 2 cuts only at the first '!': "book.xls!Sheet1!R1C1"
                    // gives SourceFullName "book.xls" and SourceItem "Sheet1!R1C1", and text with
                    // no '!' sets only SourceFullName.
                    oleFormat.SourceFullName = linkParts[0];
                    if (linkParts.Length > 1)
                        oleFormat.SourceItem = linkParts[1];
                }
            }
            else
            {
                // Data is looked up by relationship id, falling back to moniker; the lookup is
                // skipped only when the context is a CUC whose XK() has IgnoreOleData set.
                CUC document = context as CUC;
                string dataId = MN.t(relationshipId) ? relationshipId : moniker;
                if (document == null || !document.XK().IgnoreOleData)
                {
                    oleData = context.hUCiFn(dataId);
                    if (oleData != null)
                    {
                        // IUb.M derives a mode from the moniker; int.MinValue means no mode, and
                        // then PUeiFu is not called before the data is attached.
                        int updateMode = IUb.M(moniker);
                        if (updateMode != int.MinValue)
                            oleData.PUeiFu(updateMode);
                        oleFormat.e(oleData);
                    }
                }
            }

            // Reads nested nodes.
            while (attributes.t(YFP.O(-746131897)))
            {
                // Each child is matched by name, and unrecognised children warn through Y rather
                // than M.
                name = attributes.s();
                if (name == YFP.O(-746131816))
                    oleFormat.U(mCo.E(attributes.j()));
                else if (name == YFP.O(-746131825))
                    oleFormat.IsLocked = attributes.A(true);
                else if (name == YFP.O(-746131847) || name == YFP.O(-746131882))
                {
                    // Only the last character counts: text ending in '3' gives I(3), text ending
                    // in '7' or in a letter changes nothing, and empty text gives I(0).
                    level = attributes.j();
                    if (level.Length > 0)
                    {
                        digit = level[level.Length - 1];
                        if (digit >= '0' && digit <= '5')
                            oleFormat.I(digit - '0');
                    }
                    else
                        oleFormat.I(0);
                }
                else
                    attributes.Y(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(
                        "An object with type element \"{0}\" was not imported, because it is not supported.", attributes.s()));
            }
        }
    }
}
