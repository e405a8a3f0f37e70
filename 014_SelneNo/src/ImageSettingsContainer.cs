/*
 * Wraps a PropertyBagImage, exposes its options nested under one string-table key, and relays the
 * bag's change events to OnSourceChanged with the original sender and arguments.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class ImageSettingsContainer : ImageOptionsBase2
{
      private PropertyBagImage settings;

      public ImageSettingsContainer()
      {
            // The bag must be set before RegisterChangeHandler runs, because that method reads it
            // through GetSettings.
            this.SetSettings(new PropertyBagImage(false));
            this.RegisterChangeHandler();
      }

      public PropertyBagImage GetSettings()
      {
            return this.settings;
      }

      private void SetSettings(PropertyBagImage value)
      {
            this.settings = value;
      }

      /// <summary>
      /// The bag's own options dictionary becomes the single value of the returned dictionary.
      /// </summary>
      internal override Dictionary<string, object> GetOptionsDictionary()
      {
            return new Dictionary<string, object>
            {
                  {
                        StringTable.GetString(1522740739),
                        this.GetSettings().GetOptionsDictionary()
                  }
            };
      }

      private void RegisterChangeHandler()
      {
            this.GetSettings().AddHandler(delegate(object sender, EventArgs e)
            {
                  this.OnSourceChanged(sender, e);
            });
      }
}
