using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents a VCard card.
    /// </summary>
    [ComVisible(false)]
    public class VCardCard : VCardRecordset
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VCardCard" /> class.
        /// </summary>
        internal VCardCard()
        {
            // Every recordset is stored when the card is built, so the getters below find a value
            // under each key on a new card. This includes the empty copies made by the filters.
            GeneralRecordset = new VCardGeneralRecordset();
            IdentificationRecordset = new VCardIdentificationRecordset();
            DeliveryAddressingRecordset = new VCardDeliveryAddressingRecordset();
            CommunicationRecordset = new VCardCommunicationRecordset();
            GeographicalRecordset = new VCardGeographicalRecordset();
            OrganizationalRecordset = new VCardOrganizationalRecordset();
            ExplanatoryRecordset = new VCardExplanatoryRecordset();
            SecurityRecordset = new VCardSecurityRecordset();
            CalendarRecordset = new VCardCalendarRecordset();
        }

        /// <summary>
        /// Gets the general recordset.
        /// </summary>
        /// <value>
        /// The general recordset instance.
        /// </value>
        public VCardGeneralRecordset GeneralRecordset
        {
            // SetPackages and _getRecords reach recordsets by keys taken from VCardPropertyGroups
            // rather than through these properties. The key strings here have to stay in step with
            // those names.
            get { return GetValue("GENERALRECORDSET").ToClass<VCardGeneralRecordset>(); }
            private set { SetValue("GENERALRECORDSET", value); }
        }

        /// <summary>
        /// Gets the identification recordset.
        /// </summary>
        /// <value>
        /// The identification recordset instance.
        /// </value>
        public VCardIdentificationRecordset IdentificationRecordset
        {
            get { return GetValue("IDENTIFICATIONRECORDSET").ToClass<VCardIdentificationRecordset>(); }
            private set { SetValue("IDENTIFICATIONRECORDSET", value); }
        }

        /// <summary>
        /// Gets the delivery addressing recordset.
        /// </summary>
        /// <value>
        /// The delivery addressing recordset instance.
        /// </value>
        public VCardDeliveryAddressingRecordset DeliveryAddressingRecordset
        {
            get { return GetValue("DELIVERYADDRESSINGRECORDSET").ToClass<VCardDeliveryAddressingRecordset>(); }
            private set { SetValue("DELIVERYADDRESSINGRECORDSET", value); }
        }

        /// <summary>
        /// Gets the communication recordset.
        /// </summary>
        /// <value>
        /// The communication recordset instance.
        /// </value>
        public VCardCommunicationRecordset CommunicationRecordset
        {
            get { return GetValue("COMMUNICATIONRECORDSET").ToClass<VCardCommunicationRecordset>(); }
            private set { SetValue("COMMUNICATIONRECORDSET", value); }
        }

        /// <summary>
        /// Gets the geographical recordset.
        /// </summary>
        /// <value>
        /// The geographical recordset instance.
        /// </value>
        public VCardGeographicalRecordset GeographicalRecordset
        {
            get { return GetValue("GEOGRAPHICALRECORDSET").ToClass<VCardGeographicalRecordset>(); }
            private set { SetValue("GEOGRAPHICALRECORDSET", value); }
        }

        /// <summary>
        /// Gets the organizational recordset.
        /// </summary>
        /// <value>
        /// The organizational recordset instance.
        /// </value>
        public VCardOrganizationalRecordset OrganizationalRecordset
        {
            get { return GetValue("ORGANIZATIONALRECORDSET").ToClass<VCardOrganizationalRecordset>(); }
            private set { SetValue("ORGANIZATIONALRECORDSET", value); }
        }

        /// <summary>
        /// Gets the explanatory recordset.
        /// </summary>
        /// <value>
        /// The explanatory recordset instance.
        /// </value>
        public VCardExplanatoryRecordset ExplanatoryRecordset
        {
            get { return GetValue("EXPLANATORYRECORDSET").ToClass<VCardExplanatoryRecordset>(); }
            private set { SetValue("EXPLANATORYRECORDSET", value); }
        }

        /// <summary>
        /// Gets the security recordset.
        /// </summary>
        /// <value>
        /// The security recordset instance.
        /// </value>
        public VCardSecurityRecordset SecurityRecordset
        {
            get { return GetValue("SECURITYRECORDSET").ToClass<VCardSecurityRecordset>(); }
            private set { SetValue("SECURITYRECORDSET", value); }
        }

        /// <summary>
        /// Gets the calendar recordset.
        /// </summary>
        /// <value>
        /// The calendar recordset instance.
        /// </value>
        public VCardCalendarRecordset CalendarRecordset
        {
            get { return GetValue("CALENDARRECORDSET").ToClass<VCardCalendarRecordset>(); }
            private set { SetValue("CALENDARRECORDSET", value); }
        }

        /// <summary>
        /// Gets all available data groups in card.
        /// </summary>
        /// <returns>
        /// An array of available data groups.
        /// </returns>
        public string[] GetAvailableGroups()
        {
            // Group names keep the order in which records are first visited: recordsets in
            // RecordSetNames order, then records held by the card itself. A repeated type name is
            // listed only once.
            var groups = new List<string>();
            _getRecords(record =>
            {
                if (!groups.Contains(record.TypeName))
                    groups.Add(record.TypeName);
            });

            // Returns null rather than an empty array when the card holds no records at all.
            // GetGroupNames returns an empty array in the same case.
            return groups.Count > 0 ? groups.ToArray() : null;
        }

        /// <summary>
        /// Creates a card instance containing only items from given group.
        /// </summary>
        /// <param name="groupName">A group name keyword.</param>
        /// <returns>
        /// A filtered card instance with items from given group.
        /// </returns>
        public VCardCard FilterByGroup(string groupName)
        {
            // The == test is an ordinal, case-sensitive match on the type name. The copy still
            // receives FN and VERSION from _mapReferences, even when no record matched.
            return _getRecords(record => record.TypeName == groupName);
        }

        /// <summary>
        /// Creates a card instance containing only data tagged with "HOME".
        /// </summary>
        /// <returns>
        /// A card instance limited to "HOME" tagged items.
        /// </returns>
        public VCardCard FilterHomeTags()
        {
            // Takes records tagged HOME, plus untagged ones only when Kind is "individual".
            return _getRecords(true);
        }

        /// <summary>
        /// Creates a card instance containing only data tagged with "WORK".
        /// </summary>
        /// <returns>
        /// A card instance limited to "WORK" tagged items.
        /// </returns>
        public VCardCard FilterWorkTags()
        {
            // Takes records tagged WORK, plus every record not tagged HOME, whatever the card
            // kind.
            return _getRecords(false);
        }

        /// <summary>
        /// Creates a card instance containing only data tagged with "PREF".
        /// </summary>
        /// <returns>
        /// A card instance limited to "PREF" tagged items.
        /// </returns>
        public VCardCard FilterPreferred()
        {
            // These steps match _getRecords(Predicate) with a PREF test. A change to how copies
            // are built has to be made in both places.
            var bufferMap = new MultiValueMap<string, VCardRecord>();
            _getRecords(record =>
            {
                if (!record.HasParameter("PREF")) return;

                bufferMap.AddValue(record.TypeName, record);
            });

            // The result is a new card, so this card's records are not removed.
            var result = new VCardCard();
            // Records are grouped by type name and passed through ResizeRecords before being
            // stored in the copy.
            bufferMap.ForEachEntry((typeName, records) => result.SetPackages(typeName, VCardRecordFactory.ResizeRecords(typeName, records)));
            // This runs after the packages are stored, so FN and VERSION are only filled in when
            // the filter left the copy without them.
            _mapReferences(result);

            return result;
        }

        /// <summary>
        /// Gets the type names of all records in the card.
        /// </summary>
        internal string[] GetGroupNames()
        {
            // Unlike GetAvailableGroups, this keeps one entry per record, duplicates included, and
            // returns an empty array when there are none.
            var result = new List<string>();

            _getRecords(record => result.Add(record.TypeName));

            return result.ToArray();
        }

        /// <summary>
        /// Stores the given packages under the given type name in the matching recordset or in this card.
        /// </summary>
        /// <param name="typeName">VCard type name.</param>
        /// <param name="source">A collection of metadata property packages to be stored.</param>
        internal void SetPackages(string typeName, Common.MetadataPackage[] source)
        {
            // A type name with no recordset mapping, or whose recordset is not found, is stored on
            // the card itself. _getRecords(Action) still visits it there, after all recordsets.
            var fieldName = VCardPropertyGroups.FindRecordSetName(typeName);
            if (fieldName != null)
            {
                var recordset = GetValue(fieldName).ToClass<VCardRecordset>();
                if (recordset != null)
                {
                    recordset.SetValue(ValueHelpers4.ToRecordsName(typeName), source);
                    return;
                }
            }

            SetValue(ValueHelpers4.ToRecordsName(typeName), source);
        }

        /// <summary>
        /// Gathers all data filtered by HOME/WORK tags.
        /// </summary>
        private VCardCard _getRecords(bool isHome)
        {
            // Kind falls back to "individual" when the card has no KIND value. The comparison is
            // ordinal and case-sensitive.
            var isIndividual = GeneralRecordset.Kind == "individual";
            var includedTag = isHome ? "HOME" : "WORK";
            // excludedTag is always the opposite of includedTag.
            var excludedTag = !isHome ? "HOME" : "WORK";

            // For kind "org": an untagged TEL passes the WORK filter but not the HOME filter. A
            // record tagged both HOME and WORK passes both filters.
            return _getRecords(record => record.HasParameter(includedTag) || (!record.HasParameter(excludedTag) && (isIndividual || !isHome)));
        }

        /// <summary>
        /// Gathers all data filtered by included parameter.
        /// </summary>
        /// <param name="filter">A predicate selecting the records to include.</param>
        private VCardCard _getRecords(Predicate<VCardRecord> filter)
        {
            var buffer = new MultiValueMap<string, VCardRecord>();
            _getRecords(record =>
            {
                if (!filter(record)) return;

                buffer.AddValue(record.TypeName, record);
            });

            // Building a new card gives every filtered copy a full set of empty recordsets before
            // packages are added.
            var result = new VCardCard();
            buffer.ForEachEntry((typeName, records) => result.SetPackages(typeName, VCardRecordFactory.ResizeRecords(typeName, records)));
            _mapReferences(result);

            return result;
        }

        /// <summary>
        /// The visiting order is recordsets first, in RecordSetNames order, then the card's own
        /// records. GetAvailableGroups and GetGroupNames report names in this order.
        /// </summary>
        private void _getRecords(Action<VCardRecord> action)
        {
            foreach (var field in VCardPropertyGroups.RecordSetNames)
            {
                var result = GetValue(field).ToClass<VCardRecordset>();
                // A name whose value is absent, or is not a VCardRecordset, is skipped instead of
                // failing.
                if (result != null) result.ForEachRecord(action);
            }

            ForEachRecord(action);
        }

        /// <summary>
        /// Copies name and version records to the given card when it lacks them.
        /// </summary>
        private void _mapReferences(VCardCard copy)
        {
            // The test is made on the copy, and the records are read from this card.
            if (copy.IdentificationRecordset.FormattedNameRecords == null)
            {
                var formattedNameRecords = IdentificationRecordset.FormattedNameRecords;
                copy.SetPackages("FN", formattedNameRecords);
            }

            // The copy's VERSION string decides the test, but whole VERSION records are copied
            // across.
            if (copy.ExplanatoryRecordset.Version == null)
            {
                var versionRecords = ExplanatoryRecordset.GetRecordsByName("VERSION");
                copy.SetPackages("VERSION", versionRecords);
            }
        }
    }
}
