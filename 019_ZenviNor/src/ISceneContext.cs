/// <summary>
/// Scene context with getters for camera, lights, context, textures, fonts, layers and viewports,
/// plus a setter for the root buffer.
/// </summary>
internal interface ISceneContext
{
	tjg GetCamera();

	gsh GetLights();

	ContextHolder13 GetContext();

	OperandStack GetTextures();

	ryv GetFonts();

	ILogger GetLayers();

	ItemHolder3 GetViewports();

	void SetRoot(SegmentedBuffer buffer);
}
