internal static partial class SequenceHelpers
{
    private static partial class SequenceIterators
    {
        public static System.Collections.Generic.IEnumerable<SaveTemplate> GetTemplates(int version)
        {
			// For any version other than 2000 or 2007, the sequence yields one default
			// SaveTemplate and then ends.
			if (version != 2000 && version != 2007)
			{
				yield return default(SaveTemplate);
			}
			if (version == 2000 || version == 2007)
			{
				// Versions 2000 and 2007 both use the GetSaveTemplate2000 templates, passed on
				// lazily one at a time.
				System.Collections.Generic.IEnumerable<SaveTemplate> saveTemplates = GetSaveTemplate2000();
				foreach (SaveTemplate current in saveTemplates)
				{
					yield return current;
				}
			}
        }
    }
}
