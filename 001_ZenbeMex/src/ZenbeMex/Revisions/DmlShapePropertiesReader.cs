/*
 * Reads shape-related XML elements into shape and property objects: group shape properties,
 * ordinary shape properties, non-visual info wrappers with their kind-specific properties, drawing
 * properties, locks and connections. Each child loop follows one pattern: ReadChild moves to the
 * next child of a named parent, each recognized local name is handed to a reader that consumes
 * that child, and every other name goes to SkipElement so the loop stays aligned. The reader and
 * state are shared through the context that is passed in. Where attributes are walked one by one,
 * MoveToElement returns the cursor to the element before its children are read.
 */
using System;
namespace ZenbeMex.Revisions {
    internal sealed class DmlShapePropertiesReader : DmlReaderBase {
        /// <summary>
        /// Private constructor; every member shown is static, so the class is used without an
        /// instance.
        /// </summary>
        private DmlShapePropertiesReader() {
        }
        /// <summary>
        /// Sets the black-and-white mode only when the node type is one of the two group kinds,
        /// since only those are cast to IDmlGroupShape. Then reads each child into the shape, with
        /// the transform read through the group-specific TransformReader method.
        /// </summary>
        internal static void ReadGroupShapeProperties(DmlReaderContext context, DmlShape shape) {
            DmlXmlReader reader = context.GetReader();
            DmlReaderState state = context.GetState();
            if (shape.GetNodeType() == DmlNodeType.WordprocessingGroupShape || shape.GetNodeType() == DmlNodeType.GroupShape) {
                ((IDmlGroupShape)shape).SetBlackWhiteMode(BlackWhiteModeConverter.FromString(reader.GetAttribute(StringTable.Get(-746345292), StringTable.Get(-745969139))));
            }
            // ReadChild returns false once the named parent ends. Each branch must consume its
            // child, which is why unmatched names are passed to SkipElement.
            while (reader.ReadChild(StringTable.Get(-746344611))) {
                string name = reader.GetLocalName();
                if (name == StringTable.Get(-746348592)) {
                    ((DmlGroupShape)shape).Transform = TransformReader.ReadGroupTransform(reader, state);
                } else if (name == StringTable.Get(-746348930) || name == StringTable.Get(-746348947) || name == StringTable.Get(-746348964)
                    || name == StringTable.Get(-746348989) || name == StringTable.Get(-746349017) || name == StringTable.Get(-746349036)) {
                    // Six element names share this branch and all pass the same context to
                    // FillReader.Read, which leaves telling them apart to that reader.
                    shape.SetFill(FillReader.Read(context));
                } else if (name == StringTable.Get(-746349052)) {
                    shape.SetEffects(EffectReader.Read(context, false, false));
                } else if (name == StringTable.Get(-746348556)) {
                    // Same reader as the branch above; the only difference is the third argument,
                    // which is true here.
                    shape.SetEffects(EffectReader.Read(context, false, true));
                } else if (name == StringTable.Get(-746349007)) {
                    // The group variant stores the scene through SetGroupScene3D, while
                    // ReadShapeProperties uses SetScene3D for the same element name.
                    shape.SetGroupScene3D(ThreeDReader.ReadScene3D(context, state));
                } else if (name == StringTable.Get(-746349773)) {
                    shape.SetExtensions(ExtensionListReader.Read(context));
                } else {
                    DmlReaderBase.SkipElement(reader);
                }
            }
        }
        /// <summary>
        /// Walks the attributes first, keeping only the black-and-white mode and skipping the rest,
        /// then reads the children. Fill and outline go through a cast to IDmlLineFillProperties,
        /// so properties must also implement that interface whenever those children occur.
        /// </summary>
        internal static void ReadShapeProperties(DmlReaderContext context, IDmlShapeProperties properties) {
            DmlXmlReader reader = context.GetReader();
            DmlReaderState state = context.GetState();
            while (((IDmlXmlReader)reader).MoveToNextAttribute()) {
                if (reader.GetLocalName() == StringTable.Get(-746345292)) {
                    properties.SetBlackWhiteMode(BlackWhiteModeConverter.FromString(((IDmlXmlReader)reader).GetValue()));
                } else {
                    DmlReaderBase.SkipAttribute(reader);
                }
            }
            // Moves the cursor back from the last attribute to the element, so the child loop
            // below starts from the element itself.
            reader.MoveToElement();
            while (reader.ReadChild(StringTable.Get(-746349800))) {
                string name = reader.GetLocalName();
                if (name == StringTable.Get(-746061674) || name == StringTable.Get(-746061691)) {
                    // Two element names both produce geometry. GeometryReader takes the raw reader
                    // and state rather than the context.
                    properties.SetGeometry(GeometryReader.Read(reader, state));
                } else if (name == StringTable.Get(-746348592)) {
                    properties.SetTransform(TransformReader.ReadTransform(reader, state));
                } else if (name == StringTable.Get(-746348964) || name == StringTable.Get(-746348930) || name == StringTable.Get(-746348947)
                    || name == StringTable.Get(-746348989) || name == StringTable.Get(-746349017) || name == StringTable.Get(-746349036)) {
                    ((IDmlLineFillProperties)properties).SetFill(FillReader.Read(context));
                } else if (name == StringTable.Get(-746348572)) {
                    ((IDmlLineFillProperties)properties).SetOutline(OutlineReader.Read(context));
                } else if (name == StringTable.Get(-746349052)) {
                    properties.SetEffects(EffectReader.Read(context, false, false));
                } else if (name == StringTable.Get(-746348556)) {
                    properties.SetEffects(EffectReader.Read(context, false, true));
                } else if (name == StringTable.Get(-746349007)) {
                    properties.SetScene3D(ThreeDReader.ReadScene3D(context, state));
                } else if (name == StringTable.Get(-746348563)) {
                    properties.SetShape3D(ThreeDReader.ReadShape3D(context, state));
                } else if (name == StringTable.Get(-746349773)) {
                    properties.SetExtensionList(ExtensionListReader.Read(context));
                } else {
                    DmlReaderBase.SkipElement(reader);
                }
            }
        }
        /// <summary>
        /// The wrapper's name is taken from the current element, so one method serves every wrapper
        /// kind. The six kind names all go to ReadNonVisualProperties, which picks the concrete
        /// type from that same name.
        /// </summary>
        internal static void ReadNonVisualInfo(DmlNonVisualInfo info, DmlReaderContext context) {
            DmlXmlReader reader = context.GetReader();
            // Captured before the loop because GetLocalName reports the child's name once
            // ReadChild moves onto it.
            string parentName = reader.GetLocalName();
            while (reader.ReadChild(parentName)) {
                string name = reader.GetLocalName();
                if (name == StringTable.Get(-746342040) || name == StringTable.Get(-746345230) || name == StringTable.Get(-746342521)
                    || name == StringTable.Get(-746342055) || name == StringTable.Get(-746342072) || name == StringTable.Get(-746342082)) {
                    // Every name routed here is one that CreateNonVisualProperties matches, so its
                    // ArgumentException is not reached by way of this method.
                    info.SetKindProperties(ReadNonVisualProperties(context));
                } else if (name == StringTable.Get(-746344665)) {
                    info.SetDrawingProperties(ReadDrawingProperties(context));
                } else {
                    DmlReaderBase.SkipElement(reader);
                }
            }
        }
        /// <summary>
        /// Builds the kind-specific object from the current element's name, then reads kind-only
        /// attributes with different defaults. The shape's flag defaults to false, while the
        /// picture and content-part flags default to true.
        /// </summary>
        internal static DmlNonVisualProperties ReadNonVisualProperties(DmlReaderContext context) {
            DmlXmlReader reader = context.GetReader();
            DmlNonVisualProperties properties = CreateNonVisualProperties(reader.GetLocalName());
            if (properties.GetKind() == DmlNonVisualPropertiesKind.Shape) {
                ((DmlNonVisualShapeProperties)properties).SetIsTextBox(reader.GetBoolAttribute(StringTable.Get(-746342123), false));
            }
            if (properties.GetKind() == DmlNonVisualPropertiesKind.Picture) {
                ((DmlNonVisualPictureProperties)properties).SetPreferRelativeResize(reader.GetBoolAttribute(StringTable.Get(-746342119), true));
            }
            if (properties.GetKind() == DmlNonVisualPropertiesKind.ContentPart) {
                ((DmlNonVisualContentPartProperties)properties).SetIsComment(reader.GetBoolAttribute(StringTable.Get(-746340612), true));
            }
            reader.MoveToElement();
            // Captured after MoveToElement so that the loop iterates over the children of this
            // element.
            string parentName = reader.GetLocalName();
            while (reader.ReadChild(parentName)) {
                string name = reader.GetLocalName();
                if (name == StringTable.Get(-746349773)) {
                    properties.SetExtensions(ExtensionListReader.Read(context));
                } else if (name == StringTable.Get(-746343271) || name == StringTable.Get(-746340685) || name == StringTable.Get(-746340655)
                    || name == StringTable.Get(-746340670) || name == StringTable.Get(-746340702) || name == StringTable.Get(-746340720)) {
                    // Six lock element names share one branch. ReadLocks fills the locks object
                    // that properties already holds rather than setting a new one.
                    ReadLocks(properties.GetLocks(), context);
                } else if (name == StringTable.Get(-746340730)) {
                    ((DmlNonVisualConnectorProperties)properties).SetStartConnection(ReadConnection(reader));
                } else if (name == StringTable.Get(-746340628)) {
                    ((DmlNonVisualConnectorProperties)properties).SetEndConnection(ReadConnection(reader));
                } else {
                    DmlReaderBase.SkipElement(reader);
                }
            }
            return properties;
        }
        /// <summary>
        /// Reads the id and index attributes, each defaulting to 0 when absent. SkipContent then
        /// discards whatever the element contains before the connection is returned.
        /// </summary>
        private static DmlConnection ReadConnection(DmlXmlReader reader) {
            DmlConnection connection = new DmlConnection();
            // Uses the same attribute name as the drawing-properties id, which
            // ReadDrawingProperties reads as a signed int and this method reads as unsigned.
            connection.SetId(reader.GetUIntAttribute(StringTable.Get(-745882630), 0u));
            connection.SetIndex(reader.GetUIntAttribute(StringTable.Get(-746348660), 0u));
            reader.MoveToElement();
            reader.SkipContent();
            return connection;
        }
        /// <summary>
        /// Connector and graphic-frame objects each accept two names, while group, picture, shape
        /// and content part accept one each. Any other name throws ArgumentException.
        /// </summary>
        private static DmlNonVisualProperties CreateNonVisualProperties(string name) {
            if (name == StringTable.Get(-746342040) || name == StringTable.Get(-746340726)) {
                return new DmlNonVisualConnectorProperties();
            }
            if (name == StringTable.Get(-746342521) || name == StringTable.Get(-746344637)) {
                return new DmlNonVisualGraphicFrameProperties();
            }
            if (name == StringTable.Get(-746345230)) {
                return new DmlNonVisualGroupProperties();
            }
            if (name == StringTable.Get(-746342055)) {
                return new DmlNonVisualPictureProperties();
            }
            if (name == StringTable.Get(-746342072)) {
                return new DmlNonVisualShapeProperties();
            }
            if (name == StringTable.Get(-746342082)) {
                return new DmlNonVisualContentPartProperties();
            }
            throw new ArgumentException(StringTable.Get(-746340744));
        }
        /// <summary>
        /// Reads the common attributes with these defaults: name, description and title empty,
        /// hidden false, id 0. In the child loop, one name is passed to IgnoreElement rather than
        /// SkipElement.
        /// </summary>
        internal static DmlNonVisualDrawingProperties ReadDrawingProperties(DmlReaderContext context) {
            DmlNonVisualDrawingProperties properties = new DmlNonVisualDrawingProperties();
            DmlXmlReader reader = context.GetReader();
            properties.SetName(reader.GetAttribute(StringTable.Get(-746343311), string.Empty));
            properties.SetDescription(reader.GetAttribute(StringTable.Get(-745893540), string.Empty));
            properties.SetTitle(reader.GetAttribute(StringTable.Get(-745852867), string.Empty));
            properties.SetHidden(reader.GetBoolAttribute(StringTable.Get(-745916085), false));
            properties.SetId(reader.GetIntAttribute(StringTable.Get(-745882630), 0));
            while (reader.ReadChild(StringTable.Get(-746344665))) {
                string name = reader.GetLocalName();
                if (name == StringTable.Get(-746343323)) {
                    properties.SetHyperlink(HyperlinkReader.Read(context));
                } else if (name == StringTable.Get(-746349773)) {
                    properties.SetExtensions(ExtensionListReader.Read(context));
                } else if (name == StringTable.Get(-746343338)) {
                    DmlReaderBase.IgnoreElement(reader);
                } else {
                    DmlReaderBase.SkipElement(reader);
                }
            }
            return properties;
        }
        /// <summary>
        /// Reads the lock attributes first, then the children of the current element, of which only
        /// an extension list is kept.
        /// </summary>
        private static void ReadLocks(DmlLocks locks, DmlReaderContext context) {
            DmlXmlReader reader = context.GetReader();
            ReadLockAttributes(locks, reader);
            reader.MoveToElement();
            string parentName = reader.GetLocalName();
            while (reader.ReadChild(parentName)) {
                if (reader.GetLocalName() == StringTable.Get(-746349773)) {
                    locks.SetExtensions(ExtensionListReader.Read(context));
                } else {
                    DmlReaderBase.SkipElement(reader);
                }
            }
        }
        /// <summary>
        /// Each of the 14 recognized attribute names sets one DmlLockType from its boolean value,
        /// and other attributes are skipped. A lock whose attribute is absent is never passed to
        /// SetLock, so it keeps its existing value.
        /// </summary>
        private static void ReadLockAttributes(DmlLocks locks, DmlXmlReader reader) {
            while (((IDmlXmlReader)reader).MoveToNextAttribute()) {
                string name = reader.GetLocalName();
                if (name == StringTable.Get(-746349723)) {
                    locks.SetLock(DmlLockType.NoGrouping, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349748)) {
                    locks.SetLock(DmlLockType.NoSelect, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349719)) {
                    locks.SetLock(DmlLockType.NoRotation, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349615)) {
                    locks.SetLock(DmlLockType.NoChangeAspect, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349691)) {
                    locks.SetLock(DmlLockType.NoMove, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349731)) {
                    locks.SetLock(DmlLockType.NoResize, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349686)) {
                    locks.SetLock(DmlLockType.NoEditPoints, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746350078)) {
                    locks.SetLock(DmlLockType.NoAdjustHandles, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349576)) {
                    locks.SetLock(DmlLockType.NoChangeArrowheads, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349640)) {
                    locks.SetLock(DmlLockType.NoChangeShapeType, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349618)) {
                    locks.SetLock(DmlLockType.NoDrilldown, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746340788)) {
                    locks.SetLock(DmlLockType.NoUngrouping, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746349680)) {
                    locks.SetLock(DmlLockType.NoCrop, reader.GetBooleanValue());
                } else if (name == StringTable.Get(-746340814)) {
                    locks.SetLock(DmlLockType.NoTextEdit, reader.GetBooleanValue());
                } else {
                    DmlReaderBase.SkipAttribute(reader);
                }
            }
        }
    }
}
