/// <summary>
/// Creates an object from a direction flag and ICipherParameters2.
/// </summary>
internal interface IObjectFactory
{
    object Create(bool forEncryption, ICipherParameters2 parameters);
}
