/*
 * Registers a file stream factory for a given array of page numbers.
 */
using GalnoRas.Viewer.Interfaces;

internal interface IFileStreamFactoryHolder
{
	void Register(int[] pages, IFileStreamFactory factory);
}
