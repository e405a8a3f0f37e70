namespace SelneNo
{
    /// <summary>
    /// This inteface defines methods for object seriailization.
    /// </summary>
    public interface ISerializeObject
    {
        /// <summary>
        /// Serialize target object.
        /// </summary>
        /// <param name="target">Target object.</param>
        /// <returns>Object fields serialized.</returns>        
        object[] Serialize(object target);

        /// <summary>
        /// Deserialize target object out of serialized data.
        /// </summary>
        /// <param name="data">Serialized data.</param>
        /// <returns>Deserialized object.</returns>
        object Deserialize(object[] data);
    }
}
