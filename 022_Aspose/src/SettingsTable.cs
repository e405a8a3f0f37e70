/*
 * Holds a Hashtable of layers skipped during load, taken from the constructor argument.
 */
using System.Collections;

internal sealed class SettingsTable
{
	private Hashtable _layersSkippedDuringLoad = new Hashtable();

	internal SettingsTable(Hashtable layersSkippedDuringLoad)
	{
		this._layersSkippedDuringLoad = layersSkippedDuringLoad;
	}
}
