[Label]
internal sealed class CadLineFactory : IPageSource
{

 /// <summary>
 /// Initializes a new instance of the <see cref="CadLineFactory" /> class.
 /// </summary>
 public CadLineFactory()
 {
 }

 /// <summary>
 /// Creates a new cad entity block.
 /// </summary>
 /// <returns>Return a new instance of Cad entity block</returns>
 public CadEntity8 GetPage()
 {
	// Every call returns a new, separate instance.
	return new CadBreakData();
 }
}
