/*
 * Loads and saves a TabStrip control's binary record, and keeps its tabs in a list that both
 * directions share. Reading skips two 16-bit header words and takes a 32-bit flag mask. It then
 * reads scalar properties and string-list counts in a fixed order, followed by the size and the
 * string lists, from which the tabs are built. After that come the mouse icon picture, the shared
 * control stream and one value position per tab. Writing follows the same order. It leaves the
 * header bytes open and passes the record start and the final flag mask to WriteHeader once every
 * field has decided its bit.
 */
namespace ZenbeMex.Drawing.Ole.Mvx.Forms2.Controls
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    using ZenbeMex.Drawing.Ole;
    using ZenbeMex.Drawing.Ole.Mvx;
    using ZenbeMex.Drawing.Ole.Mvx.Forms2;

    using ZenbeMex.Ole.Mvx;
    using ZenbeMex.Ole.Mvx.Forms2;

    #endregion

    /// <summary>
    /// Описывает ActiveX-элемент управления TabStrip
    /// </summary>
    internal sealed class TabStrip : Forms2OleControl
    {
        #region Constants

        /// <summary>
        /// Keys into the inherited Properties store. Reading fills these entries and writing reads
        /// them back, so one key must name the same property in both directions.
        /// </summary>
        private const int ForeColorProperty = 31000;
        private const int BackColorProperty = 31005;
        private const int VariousPropertyBitsProperty = 31010;
        private const int SizeProperty = 31025;
        private const int MousePointerProperty = 31045;
        private const int MouseIconProperty = 31070;
        private const int ListIndexProperty = 31330;
        private const int TabOrientationProperty = 31335;
        private const int TabStyleProperty = 31340;
        private const int TabFixedWidthProperty = 31345;
        private const int TabFixedHeightProperty = 31350;
        private const int TabsAllocatedProperty = 31355;
        private const int TabDataCountProperty = 31360;
        private const int MultiRowProperty = 31450;
        private const int LoadedFromStorageProperty = 31460;

        #endregion

        #region Fields

        /// <summary>
        /// Tabs built by ReadFromStorageVirtual and written back by WriteRecordToStorageVirtual.
        /// GetTabCollection hands this same list to callers, so their edits change what is saved.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<TabStripTab> tabCollection = new List<TabStripTab>();

        /// <summary>
        /// Default of 144 by 108 points, applied in the constructor before any stored Size is read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly OleSize defaultSize = OleSize.FromPoints(144d, 108d);

        #endregion

        #region Constructors

        /// <summary>
        /// Создает экземпляр TabStrip.
        /// </summary>
        /// <param name="name">Имя элемента управления</param>
        internal TabStrip(string name)
            : base(name, null)
        {
            // A new control starts at the default size with ListIndex 0, which is also what
            // GetValue returns until a record overrides it.
            SetSize(this.defaultSize);
            this.Properties[ListIndexProperty] = 0;
        }
        #endregion

        #region Protected Methods
            /// <summary>
            /// Считывает свойства контрола из OLE-объекта
            /// </summary>
            /// <param name="reader">Объект для чтения</param>
        internal override void ReadFromStorageVirtual(BinaryReader reader)
        {
            // Читаем идентификатор и длину сохраняемых объектов
            reader.ReadUInt16();
            // Both header words are discarded. The writer puts a fixed value in the first and
            // leaves the second for WriteHeader.
            reader.ReadUInt16();

            // Each set bit in this mask marks a field that follows. The reads below pass their bit
            // with a byte width so the context can match them against PropertyMask.
            var availableInformation = (TabStripAvailableInformation)reader.ReadUInt32();
            var context = new SerializationContext(reader, Properties);
            context.PropertyMask = (uint)availableInformation;

            // The order of these reads must match the order of writes in
            // WriteRecordToStorageVirtual, because every field sits directly after the one before
            // it.
            context.ReadProperty((uint)TabStripAvailableInformation.ListIndex, 4, ListIndexProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.BackColor, 4, BackColorProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.ForeColor, 4, ForeColorProperty);
            // Only the caption count is read here. The caption strings come later, after Size, so
            // this count must be kept until then.
            var captionsCount = context.ReadUInt32((uint)TabStripAvailableInformation.Items, 4);

            context.ReadProperty((uint)TabStripAvailableInformation.MousePointer, 1, MousePointerProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.TabOrientation, 4, TabOrientationProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.TabStyle, 4, TabStyleProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.TabFixedWidth, 4, TabFixedWidthProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.TabFixedHeight, 4, TabFixedHeightProperty);
            var toolTipsCount = context.ReadUInt32((uint)TabStripAvailableInformation.TipStrings, 4);
            var namesCount = context.ReadUInt32((uint)TabStripAvailableInformation.Names, 4);

            context.ReadProperty((uint)TabStripAvailableInformation.VariousPropertyBits, 4, VariousPropertyBitsProperty);
            context.ReadProperty((uint)TabStripAvailableInformation.TabsAllocated, 4, TabsAllocatedProperty);
            var tagsCount = context.ReadUInt32((uint)TabStripAvailableInformation.Tags, 4);
            context.ReadProperty((uint)TabStripAvailableInformation.TabData, 4, TabDataCountProperty);
            var acceleratorsCount = context.ReadUInt32((uint)TabStripAvailableInformation.Accelerators, 4);
            context.ReadProperty((uint)TabStripAvailableInformation.MouseIcon, 2, MouseIconProperty);

            // MultiRow has no data of its own; its value is just whether its bit is set in the
            // mask.
            Properties.Set(MultiRowProperty, (availableInformation & TabStripAvailableInformation.MultiRow) != 0);
            // Marks that this control's properties came from a stored record.
            Properties.Set(LoadedFromStorageProperty, true);

            context.ReadSizeProperty((uint)TabStripAvailableInformation.Size, 8, SizeProperty);

            // The string lists follow the size, in the same order as their counts. A list whose
            // bit is clear comes back for FillInTabs with no entries to take.
            var captions = context.ReadStringList((uint)TabStripAvailableInformation.Items, captionsCount);
            var toolTips = context.ReadStringList((uint)TabStripAvailableInformation.TipStrings, toolTipsCount);
            var names = context.ReadStringList((uint)TabStripAvailableInformation.Names, namesCount);
            var tags = context.ReadStringList((uint)TabStripAvailableInformation.Tags, tagsCount);
            var accelerators = context.ReadStringList((uint)TabStripAvailableInformation.Accelerators, acceleratorsCount);

            this.FillInTabs(captions, toolTips, names, tags, accelerators);

            // The picture sits after the string lists, so it is read only after the tabs exist.
            if ((availableInformation & TabStripAvailableInformation.MouseIcon) != 0)
            {
                context.ReadPicture(MouseIconProperty);
            }

            // Reads the shared control stream that Serialize writes at the same point when saving.
            Forms2ControlStream.Deserialize(reader, Properties);

            // TabData holds how many per-tab value positions follow at the end of the record.
            var valueCount = (uint)Properties.GetInt(TabDataCountProperty);

            for (var i = 0; i < valueCount; i++)
            {
                // TabData may count more tabs than the string lists produced. For example, with 2
                // captions and TabData 3, a third tab with an empty caption is appended here
                // before its value position is set.
                if (i >= this.tabCollection.Count)
                {
                    this.tabCollection.Add(new TabStripTab(string.Empty));
                }

                // Each position is read as a 32-bit unsigned value and cast through int to the
                // enum, the reverse of the write loop.
                this.tabCollection[i].SetValuePosition((TabStripValuePosition)(int)context.ReadUInt32((uint)TabStripAvailableInformation.TabData, 4));
            }
        }

        internal override uint WriteRecordToStorageVirtual(BinaryWriter writer)
        {
            // The record start is kept for WriteHeader and for the byte length returned at the
            // end.
            var recordBeginPosition = (int)writer.BaseStream.Position;

            // TabData is made to match the tab count, so the count written here equals the number
            // of value positions the final loop writes.
            Properties.Set(TabDataCountProperty, this.tabCollection.Count);

            // A fixed value for the first header word, which the reader skips.
            writer.Write((short)512);

            // Пропускаем длину данных, запишем их после
            writer.Seek(2, SeekOrigin.Current);

            // Пропускаем длину записей, запишем после
            writer.Seek(4, SeekOrigin.Current);

            // The variable count is reused as the out value of each EncodeStringList call below.
            var context = new DeserializationContext(writer, Properties);
            uint count;

            // Записываем свойства
            var availableInformation = TabStripAvailableInformation.NewVersion |
                                        TabStripAvailableInformation.Size;
            // WriteProperty reports whether it wrote the value, and a property's bit is set only
            // when that is true. This keeps the mask in step with the bytes actually written.
            availableInformation |= context.WriteProperty(ListIndexProperty, 4) ? TabStripAvailableInformation.ListIndex : 0;
            availableInformation |= context.WriteProperty(BackColorProperty, 4) ? TabStripAvailableInformation.BackColor : 0;
            availableInformation |= context.WriteProperty(ForeColorProperty, 4) ? TabStripAvailableInformation.ForeColor : 0;

            // Each list is encoded now so its count can go into its fixed slot among the scalar
            // properties. The encoded bytes are written later, after Size.
            var captionData = DeserializationContext.EncodeStringList(this.Captions(), out count);

            // A count is written only when it is above zero. This matches the reader, which gets
            // the count in the same slot.
            if (count > 0)
            {
                context.WriteUInt32(count);
            }

            availableInformation |= context.WriteProperty(MousePointerProperty, 1) ? TabStripAvailableInformation.MousePointer : 0;
            availableInformation |= context.WriteProperty(TabOrientationProperty, 4) ? TabStripAvailableInformation.TabOrientation : 0;
            availableInformation |= context.WriteProperty(TabStyleProperty, 4) ? TabStripAvailableInformation.TabStyle : 0;
            availableInformation |= context.WriteProperty(TabFixedWidthProperty, 4) ? TabStripAvailableInformation.TabFixedWidth : 0;
            availableInformation |= context.WriteProperty(TabFixedHeightProperty, 4) ? TabStripAvailableInformation.TabFixedHeight : 0;

            // Tooltips take the same path as captions: the count goes here and the strings go
            // after Size.
            var toolTipData = DeserializationContext.EncodeStringList(this.ToolTips(), out count);

            if (count > 0)
            {
                context.WriteUInt32(count);
            }

            var nameData = DeserializationContext.EncodeStringList(this.Names(), out count);

            if (count > 0)
            {
                context.WriteUInt32(count);
            }

            // This position follows the names count and comes before the tags count, the same
            // order the reader uses.
            availableInformation |= context.WriteProperty(VariousPropertyBitsProperty, 4) ? TabStripAvailableInformation.VariousPropertyBits : 0;
            availableInformation |= context.WriteProperty(TabsAllocatedProperty, 4) ? TabStripAvailableInformation.TabsAllocated : 0;

            var tagData = DeserializationContext.EncodeStringList(this.Tags(), out count);

            if (count > 0)
            {
                context.WriteUInt32(count);
            }

            availableInformation |= context.WriteProperty(TabDataCountProperty, 4) ? TabStripAvailableInformation.TabData : 0;

            var acceleratorData = DeserializationContext.EncodeStringList(this.Accelerators(), out count);

            if (count > 0)
            {
                context.WriteUInt32(count);
            }

            availableInformation |= context.WriteProperty(MouseIconProperty, 2) ? TabStripAvailableInformation.MouseIcon : 0;
            // MultiRow sets only its flag bit and writes no bytes, matching how the reader derives
            // it from the mask.
            availableInformation |= !Properties.IsDefaultValue(MultiRowProperty) ? TabStripAvailableInformation.MultiRow : 0;

            // The stream is padded to a 4-byte boundary before the 8-byte size.
            context.Align(4);
            availableInformation |= context.WriteProperty(SizeProperty, 8) ? TabStripAvailableInformation.Size : 0;

            // Each list's bit is set only if WriteStringList wrote it. The order here (captions,
            // tooltips, names, tags, accelerators) is the order the reader expects.
            availableInformation |= context.WriteStringList(captionData) ? TabStripAvailableInformation.Items : 0;
            availableInformation |= context.WriteStringList(toolTipData) ? TabStripAvailableInformation.TipStrings : 0;
            availableInformation |= context.WriteStringList(nameData) ? TabStripAvailableInformation.Names : 0;
            availableInformation |= context.WriteStringList(tagData) ? TabStripAvailableInformation.Tags : 0;
            availableInformation |= context.WriteStringList(acceleratorData) ? TabStripAvailableInformation.Accelerators : 0;

            context.Align(4);
            // The mask is complete only at this point, so WriteHeader receives the record start
            // and the final flags to fill the bytes skipped earlier.
            context.WriteHeader(recordBeginPosition, (uint)availableInformation);

            // The mouse icon picture follows the header and lists, the same place the reader looks
            // for it.
            if ((availableInformation & TabStripAvailableInformation.MouseIcon) != 0)
            {
                context.WritePicture(this.GetMouseIcon());
            }

            Forms2ControlStream.Serialize(writer, Properties);

            // One 32-bit value position per tab, in collection order, after the shared control
            // stream.
            foreach (var tabStripTab in this.tabCollection)
            {
                context.WriteUInt32((uint)(int)tabStripTab.GetValuePosition());
            }

            // The returned length covers everything from the first header word through the last
            // value position.
            return (uint)(writer.BaseStream.Position - recordBeginPosition);
        }

        private void FillInTabs(IList<string> captions, IList<string> toolTips,
            IList<string> names, IList<string> tags, IList<string> accelerators)
        {
            // The lists can differ in length, so the tab count is the longest of them. For
            // example, 3 captions and 1 name give 3 tabs, and only the first one gets a name.
            var tabCount = MathUtil.Max(captions.Count, toolTips.Count, names.Count, tags.Count, accelerators.Count);

            for (var i = 0; i < tabCount; i++)
            {
                this.tabCollection.Add(new TabStripTab(string.Empty));

                if (i < captions.Count)
                {
                    this.tabCollection[i].SetCaption(captions[i]);
                }

                if (i < toolTips.Count)
                {
                    this.tabCollection[i].SetToolTip(toolTips[i]);
                }

                if (i < names.Count)
                {
                    this.tabCollection[i].SetName(names[i]);
                }

                if (i < tags.Count)
                {
                    this.tabCollection[i].SetTag(tags[i]);
                }

                if (i < accelerators.Count)
                {
                    // Only the first character of an accelerator string is kept. An empty string
                    // becomes '\0', which Accelerators turns back into an empty string when
                    // saving.
                    this.tabCollection[i].SetAccelerator(StringUtil.IsNotEmpty(accelerators[i]) ? accelerators[i][0] : '\0');
                }
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Возвращает тип контрола
        /// </summary>
        public override Forms2OleControlType Type
        {
            get { return Forms2OleControlType.TabStrip; }
        }
        #endregion

        #region Private Properties
        internal override MvxControlType TypeMvxVirtual()
        {
            return MvxControlType.TabStrip;
        }
        #endregion

        /// <summary>
        /// This returns the live list rather than a copy.
        /// </summary>
        internal IList<TabStripTab> GetTabCollection()
        {
            return this.tabCollection;
        }

        /// <summary>
        /// ListIndex is stored as an integer entry and is 0 unless a record sets it.
        /// </summary>
        internal int GetValue()
        {
            return (int)Properties.GetInt(ListIndexProperty);
        }

        /// <summary>
        /// Возвращает CLSID TabStrip-а
        /// </summary>
        protected override string ClsidVirtual
        {
            get { return "8BD21D50-EC42-11CE-9E0D-00AA006002F3"; }
        }

        /// <summary>
        /// One entry per tab in collection order, so entry i belongs to tab i. FillInTabs depends
        /// on that order when the record is read back.
        /// </summary>
        private IList<string> Captions()
        {
            var list = new List<string>();

            foreach (var tabStripTab in this.tabCollection)
            {
                list.Add(tabStripTab.GetCaption());
            }

            return list;
        }

        private IList<string> ToolTips()
        {
            var list = new List<string>();

            foreach (var tabStripTab in this.tabCollection)
            {
                list.Add(tabStripTab.GetToolTip());
            }

            return list;
        }

        private IList<string> Names()
        {
            var list = new List<string>();

            foreach (var tabStripTab in this.tabCollection)
            {
                list.Add(tabStripTab.GetName());
            }

            return list;
        }

        private IList<string> Tags()
        {
            var list = new List<string>();

            foreach (var tabStripTab in this.tabCollection)
            {
                list.Add(tabStripTab.GetTag());
            }

            return list;
        }

        private IList<string> Accelerators()
        {
            var list = new List<string>();

            foreach (var tabStripTab in this.tabCollection)
            {
                // A '\0' accelerator becomes an empty string, and any other character becomes a
                // one-character string, the reverse of FillInTabs.
                var str = tabStripTab.GetAccelerator() > '\0' ? new string(tabStripTab.GetAccelerator(), 1) : string.Empty;

                list.Add(str);
            }

            return list;
        }

        /// <summary>
        /// Each member is a single bit of the header mask. The writer ORs them together as fields
        /// are written, and the reader tests them to decide what the record contains.
        /// </summary>
        [Flags]
        private enum TabStripAvailableInformation : uint
        {
            ListIndex = 1,
            BackColor = 2,
            ForeColor = 4,
            Size = 16,
            Items = 32,
            MousePointer = 64,
            TabOrientation = 256,
            TabStyle = 512,
            MultiRow = 1024,
            TabFixedWidth = 2048,
            TabFixedHeight = 4096,
            TipStrings = 32768,
            Names = 131072,
            VariousPropertyBits = 262144,
            NewVersion = 524288,
            TabsAllocated = 1048576,
            Tags = 2097152,
            TabData = 4194304,
            Accelerators = 8388608,
            MouseIcon = 16777216
        }
    }

}
