/*
 * Holds a resource stream factory that can be read and replaced.
 */
using GalnoRas.Viewer.Interfaces;

internal interface IResourceStreamFactoryHolder
{
	IResourceStreamFactory StreamFactory();

	void SetStreamFactory(IResourceStreamFactory factory);
}
