namespace ZenbeMex
{
	/// <summary>
	/// Specifies the type of Project module.
	/// </summary>
	public enum VbaModuleType
	{
		/// <summary>
		/// Document module.
		/// </summary>
		DocumentModule,

		/// <summary>
		/// Procedural module.
		/// </summary>
		ProceduralModule,

		/// <summary>
		/// Class module.
		/// </summary>
		ClassModule,

		/// <summary>
		/// Designer module.
		/// </summary>
		DesignerModule,
	}
}
