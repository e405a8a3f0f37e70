using System;

/// <summary>
/// Holds a string value
/// </summary>
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, 
        AllowMultiple = true)]
internal sealed class StringValueAttribute2 : Attribute
{
    /// <summary>
    /// Construct an instance for a given value.
    /// </summary>
    /// <param name="productMetadataType">Type name.</param>
    public StringValueAttribute2(string productMetadataType 	 )            
    {
  	// Stored as given; null is allowed. AllowMultiple lets one member carry several of these
  	// attributes.
  	Set( productMetadataType );  
    }  
    /// <summary>
    /// Returns the stored value
    /// </summary>
    public string GetValue(  )
    {
				 return productMetadataType;
    }

    private void Set( string productMetadataType  )                        
    {
  			this.productMetadataType = productMetadataType;  		
    }
    /// <summary>
    /// The stored value
    /// </summary>
    private string productMetadataType ;
}
