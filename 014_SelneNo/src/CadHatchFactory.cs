[Label]
internal sealed class CadHatchFactory : IPageSource
{
 /// <summary>
 /// Initializes a new instance of the <see cref="CadHatchFactory" /> class.
 /// </summary>
 public CadHatchFactory()
 {
 }

 /// <summary>
 /// Creates a new cad object block.
 /// </summary>
 /// <returns>Return a new instance of Cad object block</returns>
 public CadEntity8 GetPage()
 {
	// Every call returns a new, separate instance; no state is shared between calls.
	return new BlockRotateActionObject();
 }
}
