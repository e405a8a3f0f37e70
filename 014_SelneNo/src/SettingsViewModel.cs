/*
 * Builds image options around a CadDocumentBuilder and a list of ImageSettingsContainer objects.
 * Both are copied into named options, and GetOptionsDictionary reports the settings, the store,
 * the identifiers and the version. The constructor creates both sources, seeds the store with one
 * default container, sets identifiers to [5] and the version to 1, and then subscribes
 * OnSourceChanged to both.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed partial class SettingsViewModel : ImageOptionsBase2
{
        private SerializableList<ImageSettingsContainer> _settingsStore;
        private CadDocumentBuilder _settings;

        public SettingsViewModel()
        {
                SetSettings(new CadDocumentBuilder());
                _settingsStore = new SerializableList<ImageSettingsContainer>();
                ImageSettingsContainer container = new ImageSettingsContainer();
                _settingsStore.Add(container);
                SetIdentifiers(new List<int> { 5 });
                SetVersion(1);
                // Relies on SetSettings above, because GetSettings would otherwise return null
                // here.
                SetOption(StringTable.GetString(1522751786), GetSettings().GetOptionsDictionary());
                SetOption(StringTable.GetString(1522738003), _settingsStore.ToObjectList());
                // Subscribing last means the option writes above happen before the handlers are
                // attached.
                SubscribeToChanges();
        }

        public CadDocumentBuilder GetSettings()
        {
                return _settings;
        }

        private void SetSettings(CadDocumentBuilder value)
        {
                _settings = value;
        }

        public SerializableList<ImageSettingsContainer> GetSettingsStore()
        {
                return _settingsStore;
        }

        public void SetSettingsStore(SerializableList<ImageSettingsContainer> value)
        {
                // The existing list object is refilled rather than replaced, so the handler
                // attached in SubscribeToChanges stays on the list this class holds.
                _settingsStore.ReplaceWith(value);
                // The option is rebuilt from the argument, not from the refilled list.
                SetOption(StringTable.GetString(1522738003), value.ToObjectList());
        }

        public void SetVersion(int value)
        {
                SetOption(StringTable.GetString(1522751996), value);
        }

        internal override Dictionary<string, object> GetOptionsDictionary()
        {
                // A new dictionary is built on every call, and the identifiers are copied into a
                // fresh object list.
                return new Dictionary<string, object>
                {
                        { StringTable.GetString(1522751786), GetSettings().GetOptionsDictionary() },
                        { StringTable.GetString(1522738003), _settingsStore.ToObjectList() },
                        { StringTable.GetString(1522751745), PrimitiveSerializer.CopyToObjectList<int>(new List<object>(), GetIdentifiers()) },
                        { StringTable.GetString(1522751996), GetVersion() }
                };
        }

        private void SubscribeToChanges()
        {
                GetSettings().AddHandler(new EventHandler(OnSourceChanged));
                GetSettingsStore().AddHandler(new EventHandler(OnSourceChanged));
        }
}
