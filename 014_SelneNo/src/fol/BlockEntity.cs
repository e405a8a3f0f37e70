/*
 * Models an attribute-definition entity whose values are stored in typed group-code property
 * objects. Each object is tied to the entity under a decoded string key, and get/set pairs read or
 * change its Value. The constructor creates every property and vector and registers it under one
 * of the keys. WriteEntity then walks the same values in a fixed order, tagging most of them with
 * the key used at registration. After those it writes the optional nested text entity and finally
 * the extended data. Clone makes a shallow copy, so a clone and its original share all these
 * property objects.
 */
using System;
using SelneNo;

    /// <summary>
    /// Attribute definition entity.
    /// </summary>
    internal sealed partial class BlockEntity : ObjectBase, ICloneable
    {
        /// <summary>
        /// Insertion point built from group codes 10/20/30; WriteEntity writes its X, Y and Z under
        /// the literal codes "10", "20" and "30".
        /// </summary>
        private Vector3D origin;

        /// <summary>
        /// Second point, built from group codes 11/21/31; WriteEntity writes its components through
        /// WriteProperty with the first key.
        /// </summary>
        private Vector3D offset;

        /// <summary>
        /// The constructor never creates this vector, so it stays null until SetAuxPoint is called,
        /// and WriteEntity does not write it.
        /// </summary>
        private Vector3D auxPoint;

        /// <summary>
        /// Optional text entity; when it is non-null, WriteEntity appends its content after this
        /// entity's own fields and before the extended data.
        /// </summary>
        private TextEntity nestedEntity;

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockEntity"/> class.
        /// </summary>
        public BlockEntity()
        {
            this.SetMode(DxfEntityType.ATTDEF);
            // Properties made with CreateAndRegisterColumn receive the entity and the key in the
            // same call, so no AddEntry follows them. Properties made with new, such as name
            // below, need an explicit AddEntry.
            this.elevation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad039, this, StringDecoder.DecodeString(312961141));
            // Each vector gets one group code per axis, and SaveTo then attaches it to the entity
            // under the first key. The order matters: GetOrigin only returns the vector after
            // SetOrigin has stored it.
            this.SetOrigin(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
            this.GetOrigin().SaveTo(StringDecoder.DecodeString(312961141), this);
            this.lineWeight = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312961141));
            // Name is built directly rather than through the factory, so the AddEntry on the next
            // line is what ties it to the entity.
            this.name = new StringProperty(CadGroupCode.Cad001);
            this.AddEntry(StringDecoder.DecodeString(312961141), this.name);
            this.thickness = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, StringDecoder.DecodeString(312961141));
            this.scaleFactor = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312961141));
            this.rotation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, this, StringDecoder.DecodeString(312961141));
            // Description is registered by the factory under the first key and is added again
            // under a third key on the next line, so it is reachable under both keys.
            this.description = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad007, this, StringDecoder.DecodeString(312961141));
            this.AddEntry(StringDecoder.DecodeString(312961028), this.description);
            this.mode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312961141));
            this.count = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312961141));
            this.SetOffset(new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031));
            this.GetOffset().SaveTo(StringDecoder.DecodeString(312961141), this);
            // The session vector is saved under the first key like origin and offset; WriteEntity
            // writes its X/Y/Z with group codes 210/220/230.
            this.GetSession().SaveTo(StringDecoder.DecodeString(312961141), this);
            // This object is created with code 280 but is not passed to AddEntry; WriteEntity
            // emits it through WriteOptional. The flags property created below also uses code 280,
            // but it is a separate object made by the factory under the second key.
            this.flagsHolder = new ShortProperty(CadGroupCode.Cad280);
            // From here on, every property is registered under the second key, matching the second
            // group that WriteEntity writes after its second leading field.
            this.label = new StringProperty(CadGroupCode.Cad003);
            this.AddEntry(StringDecoder.DecodeString(312961040), this.label);
            this.code = new StringProperty(CadGroupCode.Cad002);
            this.AddEntry(StringDecoder.DecodeString(312961040), this.code);
            this.tag = new ShortProperty(CadGroupCode.Cad070);
            this.AddEntry(StringDecoder.DecodeString(312961040), this.tag);
            this.index = new ShortProperty(CadGroupCode.Cad073);
            this.AddEntry(StringDecoder.DecodeString(312961040), this.index);
            this.version = new ShortProperty(CadGroupCode.Cad074);
            this.AddEntry(StringDecoder.DecodeString(312961040), this.version);
            this.flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312961040));
        }

        /// <summary>
        /// Gets the nested text entity.
        /// </summary>
        public TextEntity GetNestedEntity()
        {
            return this.nestedEntity;
        }

        /// <summary>
        /// Sets the nested text entity.
        /// </summary>
        public void SetNestedEntity(TextEntity value)
        {
            this.nestedEntity = value;
        }

        /// <summary>
        /// Gets the flags holder.
        /// </summary>
        public ShortProperty GetFlagsHolder()
        {
            return this.flagsHolder;
        }

        /// <summary>
        /// Sets the flags holder.
        /// </summary>
        public void SetFlagsHolder(ShortProperty value)
        {
            // Replaces the object itself; WriteEntity hands the object held here to WriteOptional.
            this.flagsHolder = value;
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        public short GetFlags()
        {
            // Getters and setters like this one read or change Value on the property object
            // created in the constructor, so a change is seen through every reference to that
            // object.
            return this.flags.Value;
        }

        /// <summary>
        /// Sets the flags.
        /// </summary>
        public void SetFlags(short value)
        {
            this.flags.Value = value;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string GetName()
        {
            return this.name.Value;
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        public void SetName(string value)
        {
            this.name.Value = value;
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        public short GetIndex()
        {
            return this.index.Value;
        }

        /// <summary>
        /// Sets the index.
        /// </summary>
        public void SetIndex(short value)
        {
            this.index.Value = value;
        }

        /// <summary>
        /// Gets the origin.
        /// </summary>
        public Vector3D GetOrigin()
        {
            return this.origin;
        }

        /// <summary>
        /// Sets the origin.
        /// </summary>
        public void SetOrigin(Vector3D value)
        {
            // Only assigns the field; unlike the constructor, it does not call SaveTo on the new
            // vector.
            this.origin = value;
        }

        /// <summary>
        /// Gets the tag.
        /// </summary>
        public short GetTag()
        {
            return this.tag.Value;
        }

        /// <summary>
        /// Sets the tag.
        /// </summary>
        public void SetTag(short value)
        {
            this.tag.Value = value;
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        public short GetMode()
        {
            return this.mode.Value;
        }

        /// <summary>
        /// Sets the mode.
        /// </summary>
        public void SetMode(short value)
        {
            this.mode.Value = value;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public short GetCount()
        {
            return this.count.Value;
        }

        /// <summary>
        /// Sets the count.
        /// </summary>
        public void SetCount(short value)
        {
            this.count.Value = value;
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        public string GetCode()
        {
            return this.code.Value;
        }

        /// <summary>
        /// Sets the code.
        /// </summary>
        public void SetCode(string value)
        {
            this.code.Value = value;
        }

        /// <summary>
        /// Gets the rotation.
        /// </summary>
        public double GetRotation()
        {
            return this.rotation.Value;
        }

        /// <summary>
        /// Sets the rotation.
        /// </summary>
        public void SetRotation(double value)
        {
            this.rotation.Value = value;
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        public StringProperty GetLabel()
        {
            return this.label;
        }

        /// <summary>
        /// Sets the label.
        /// </summary>
        public void SetLabel(StringProperty value)
        {
            // Swaps the whole StringProperty object instead of changing its Value, unlike SetName
            // and SetCode. WriteEntity writes the Value of whatever object is held here, so
            // passing null makes it throw there.
            this.label = value;
        }

        /// <summary>
        /// Gets the thickness.
        /// </summary>
        public double GetThickness()
        {
            return this.thickness.Value;
        }

        /// <summary>
        /// Sets the thickness.
        /// </summary>
        public void SetThickness(double value)
        {
            this.thickness.Value = value;
        }

        /// <summary>
        /// Gets the scale factor.
        /// </summary>
        public double GetScaleFactor()
        {
            return this.scaleFactor.Value;
        }

        /// <summary>
        /// Sets the scale factor.
        /// </summary>
        public void SetScaleFactor(double value)
        {
            this.scaleFactor.Value = value;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        public Vector3D GetOffset()
        {
            return this.offset;
        }

        /// <summary>
        /// Sets the offset.
        /// </summary>
        public void SetOffset(Vector3D value)
        {
            this.offset = value;
        }

        /// <summary>
        /// Gets the description, or the default prefix when it is not set.
        /// </summary>
        public string GetDescription()
        {
            // When no description has been set, this returns EnumNameFormatter.Prefix, and
            // WriteEntity writes that prefix in place of an empty value.
            if (!this.description.IsSet)
            {
                return EnumNameFormatter.Prefix;
            }

            return this.description.Value;
        }

        /// <summary>
        /// Sets the description.
        /// </summary>
        public void SetDescription(string value)
        {
            this.description.Value = value;
        }

        /// <summary>
        /// Gets the line weight.
        /// </summary>
        public double GetLineWeight()
        {
            return this.lineWeight.Value;
        }

        /// <summary>
        /// Sets the line weight.
        /// </summary>
        public void SetLineWeight(double value)
        {
            this.lineWeight.Value = value;
        }

        /// <summary>
        /// Gets the elevation.
        /// </summary>
        public double GetElevation()
        {
            return this.elevation.Value;
        }

        /// <summary>
        /// Sets the elevation.
        /// </summary>
        public void SetElevation(double value)
        {
            this.elevation.Value = value;
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public short GetVersion()
        {
            return this.version.Value;
        }

        /// <summary>
        /// Sets the version.
        /// </summary>
        public void SetVersion(short value)
        {
            this.version.Value = value;
        }

        /// <summary>
        /// Gets the auxiliary point.
        /// </summary>
        internal Vector3D GetAuxPoint()
        {
            return this.auxPoint;
        }

        /// <summary>
        /// Sets the auxiliary point.
        /// </summary>
        internal void SetAuxPoint(Vector3D value)
        {
            this.auxPoint = value;
        }

        /// <inheritdoc/>
        public object Clone()
        {
            // MemberwiseClone copies only the field references. The clone therefore shares the
            // property objects, vectors and nested entity with this instance, and a setter that
            // changes Value on one instance changes it on the other.
            return this.MemberwiseClone();
        }

        /// <inheritdoc/>
        internal override void Accept(RecordVisitor visitor)
        {
            // Double dispatch: the visitor receives this instance through its VisitRecord35
            // overload.
            visitor.VisitRecord35(this);
        }

        /// <inheritdoc/>
        internal override void WriteEntity(DocumentWriter writer, StreamContainer container)
        {
            // The shared base fields are written first, before anything specific to this entity.
            this.SaveFields(writer, container, string.Empty, false);
            // A field pairing one decoded code with the first key comes before the first group's
            // values; the same pattern appears again before the second group.
            writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961141), AutoCadVersion.NONE, 3, 1);
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad039, this.GetElevation(), StringDecoder.DecodeString(312961141));
            // Origin, line weight and name go through WriteField with literal codes and plain
            // values. The other values in the group go through WriteProperty with EntriesByHandle,
            // their group code and the first key.
            writer.WriteField(container, "10", this.GetOrigin().X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "20", this.GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "30", this.GetOrigin().Z, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "40", this.GetLineWeight(), AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "1", this.GetName(), AutoCadVersion.NONE, 3, 1);
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad050, this.GetThickness(), StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad041, this.GetScaleFactor(), StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad051, this.GetRotation(), StringDecoder.DecodeString(312961141));
            // Goes through GetDescription, so an unset description is written as the prefix.
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad007, this.GetDescription(), StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad071, this.GetMode(), StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad072, this.GetCount(), StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad011, this.GetOffset().X, StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad021, this.GetOffset().Y, StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad031, this.GetOffset().Z, StringDecoder.DecodeString(312961141));
            // The session vector's three components follow offset, under codes 210, 220 and 230.
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad210, this.GetSession().X, StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad220, this.GetSession().Y, StringDecoder.DecodeString(312961141));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad230, this.GetSession().Z, StringDecoder.DecodeString(312961141));
            // Starts the second group, whose values are then tagged with the second key.
            writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961040), AutoCadVersion.NONE, 3, 1);
            // The unregistered code-280 holder is written here, ahead of label, code and tag.
            writer.WriteOptional(container, this.GetFlagsHolder());
            // Reads Value directly from the label object, which must not be null.
            writer.WriteField(container, "3", this.GetLabel().Value, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "2", this.GetCode(), AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "70", this.GetTag(), AutoCadVersion.NONE, 3, 1);
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad073, this.GetIndex(), StringDecoder.DecodeString(312961040));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad074, this.GetVersion(), StringDecoder.DecodeString(312961040));
            // Flags is written last among the properties, after index and version, which share its
            // key.
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad280, this.GetFlags(), StringDecoder.DecodeString(312961040));
            // The nested entity is optional, and its content is placed between this entity's own
            // fields and the extended data.
            if (this.GetNestedEntity() != null)
            {
                this.GetNestedEntity().WriteContent(writer, container);
            }

            // Extended data always comes last in this entity's output.
            writer.WriteXdata(container, this.XdataContainer);
        }
    }
