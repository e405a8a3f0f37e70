/*
 * Supplies a field updater whose update does nothing and leaves the field unchanged.
 */
using ZenbeMex;

namespace Aspose.Document.Updaters
{
	internal sealed class EmptyFieldUpdater : FieldUpdater
	{
		internal EmptyFieldUpdater(ZenbeMex.Fields.Field field) : base(field)
		{
		}

		internal override void Update()
		{
		}
	}
}
