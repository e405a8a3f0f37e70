using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Linq;
using CyviRel.ComplianceKit.LogExporter.Common;

namespace CyviRel.AuditLogView
{
    /// <summary>
    /// The event log window: the filter inputs (IDs, times, object), the list of events and the content of the
    /// selected event.
    /// </summary>
    public class LogWindow : Form
    {
        private readonly RemoteLogAccess logAccess;
        private readonly EventList events = new EventList();

        private readonly NumericUpDown fromID = new NumericUpDown { Name = "fromID", Maximum = long.MaxValue, Width = 90 };
        private readonly NumericUpDown toID = new NumericUpDown { Name = "toID", Maximum = long.MaxValue, Width = 90 };
        private readonly DateTimePicker fromDate = new DateTimePicker { Name = "fromDate", Format = DateTimePickerFormat.Custom, Width = 170 };
        private readonly DateTimePicker toDate = new DateTimePicker { Name = "toDate", Format = DateTimePickerFormat.Custom, Width = 170 };
        private readonly TextBox objectText = new TextBox { Name = "objectText", Width = 200 };
        private readonly Button search = new Button { Name = "search", Text = "Search", AutoSize = true };
        private readonly DataGridView grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill };
        private readonly TextBox eventText = new TextBox { Name = "eventText", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private readonly Label status = new Label { Name = "status", Dock = DockStyle.Bottom, Height = 20 };

        /// <summary>
        /// The folder that holds the resource files of the log windows.
        /// </summary>
        public static string ResourceFolder { get; set; }

        public LogWindow(RemoteLogAccess logAccess, string culture)
        {
            this.logAccess = logAccess;

            // Times are shown in the host's locale.
            DateTimeFormatInfo format = (string.IsNullOrEmpty(culture) ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(culture)).DateTimeFormat;
            fromDate.CustomFormat = toDate.CustomFormat = format.ShortDatePattern + " " + format.LongTimePattern;

            Text = "Event log";
            Size = new Size(1000, 650);

            FlowLayoutPanel filters = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true };
            filters.Controls.AddRange(new Control[] {
                new Label { Text = "IDs", AutoSize = true, Anchor = AnchorStyles.Left }, fromID, toID,
                new Label { Text = "Times", AutoSize = true, Anchor = AnchorStyles.Left }, fromDate, toDate,
                new Label { Text = "Object", AutoSize = true, Anchor = AnchorStyles.Left }, objectText, search });
            search.Click += SearchClick;
            AcceptButton = search;

            grid.AutoGenerateColumns = false;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            AddColumn("ID", "ID", 60);
            AddColumn("Time", "Time", 150);
            AddColumn("Type", "Type", 150);
            AddColumn("User", "User", 90);
            AddColumn("ObjType", "Object type", 90);
            AddColumn("ObjIDStr", "Object", 70);
            AddColumn("Title", "Title", 180);
            AddColumn("ObjIDVersionString", "Version", 110);
            grid.DataSource = events;
            grid.SelectionChanged += GridSelectionChanged;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 380 };
            split.Panel1.Controls.Add(grid);
            split.Panel2.Controls.Add(eventText);

            Controls.Add(split);
            Controls.Add(filters);
            Controls.Add(status);

            if(logAccess.IsOK())
            {
                Tuple<long, long> ids = logAccess.GetIDRange();
                fromID.Value = ids.Item1;
                toID.Value = ids.Item2;

                // GetIDRange opens the time bounds, so the date range is asked for after it.
                Tuple<DateTime, DateTime> dates = logAccess.GetDateRange();
                fromDate.Value = dates.Item1;
                toDate.Value = dates.Item2;
            }
        }

        /// <summary>
        /// Lists the events of an event log XML (a root element holding the events).
        /// </summary>
        /// <param name="xml"></param>
        public void ShowList(string xml)
        {
            Fill(XDocument.Parse(xml).Root);
        }

        /// <summary>
        /// Puts the filters into the inputs and lists the events the server returns for them.
        /// </summary>
        /// <param name="filters"></param>
        public void UseFilters(EventFilters filters)
        {
            if(filters.Range != null)
            {
                fromID.Value = filters.Range.MinID;
                toID.Value = filters.Range.MaxID;
                fromDate.Value = filters.Range.MinTime;
                toDate.Value = filters.Range.MaxTime;
            }

            objectText.Text = ObjText(filters.Object);

            Search(filters);
        }

        private void SearchClick(object sender, EventArgs e)
        {
            ObjFilter obj = null;

            if(objectText.Text.Trim().Length > 0)
            {
                obj = LocalHelpers.ParseObjID(objectText.Text);

                if(obj == null)
                {
                    status.Text = "Object not recognised: " + objectText.Text;
                    return;
                }
            }

            Search(new EventFilters {
                Range = new IDWithTimes((long)fromID.Value, (long)toID.Value, fromDate.Value, toDate.Value),
                Object = obj });
        }

        private void Search(EventFilters filters)
        {
            XElement xml;
            logAccess.EventsAsXml(filters, true, out xml);

            Fill(xml);
        }

        private void Fill(XElement list)
        {
            events.RaiseListChangedEvents = false;
            events.Clear();

            if(list != null)
            {
                foreach(XElement el in list.Elements())
                {
                    events.Add(new MFEventXElement(el));
                }
            }

            events.RaiseListChangedEvents = true;
            events.ResetBindings();

            status.Text = events.Count + " events";
        }

        // Shows the whole entry of the selected event, as the server has it.
        private void GridSelectionChanged(object sender, EventArgs e)
        {
            MFEventXElement ev = grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as MFEventXElement;

            if(ev == null)
            {
                eventText.Text = "";
                return;
            }

            XElement xml = null;

            if(logAccess.IsOK())
            {
                logAccess.Event(ev.ID, DateTime.Parse(ev.Time, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind), out xml);
            }

            eventText.Text = (xml ?? ev.Element).ToString();
        }

        // The object filter as the inputs show it: "Title (ID 0-42)", or "(ID 0)" for every object of a type.
        private static string ObjText(ObjFilter obj)
        {
            if(obj == null)
            {
                return "";
            }

            string id = obj.ObjID == -1 ? obj.ObjTypeID.ToString() : obj.ObjTypeID + "-" + obj.ObjID;

            return (string.IsNullOrEmpty(obj.Title) ? "" : obj.Title + " ") + "(ID " + id + ")";
        }

        private void AddColumn(string property, string header, int width)
        {
            grid.Columns.Add(new DataGridViewTextBoxColumn {
                Name = property, DataPropertyName = property, HeaderText = header, Width = width,
                SortMode = DataGridViewColumnSortMode.Automatic });
        }

        /// <summary>
        /// The listed events; a click on a column header sorts them by that column.
        /// </summary>
        private class EventList : BindingList<MFEventXElement>
        {
            private PropertyDescriptor sortProperty;
            private ListSortDirection sortDirection;

            protected override bool SupportsSortingCore
            {
                get { return true; }
            }

            protected override bool IsSortedCore
            {
                get { return sortProperty != null; }
            }

            protected override PropertyDescriptor SortPropertyCore
            {
                get { return sortProperty; }
            }

            protected override ListSortDirection SortDirectionCore
            {
                get { return sortDirection; }
            }

            protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
            {
                sortProperty = prop;
                sortDirection = direction;

                ((List<MFEventXElement>)Items).Sort(new PropertyComparer<MFEventXElement>(prop, direction));
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            protected override void RemoveSortCore()
            {
                sortProperty = null;
            }
        }
    }
}
