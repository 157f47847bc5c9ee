using UnityEngine;

public class MaskingManager : MonoBehaviour
{
	public Camera maskingCamera;
	public float minMaskZ = -10f;  // Default fallback value
	public float maxMaskZ = 10f;   // Default fallback value

	private void Awake()
	{
		UpdateGlobalMaskParameters();

		// Set up the camera for rendering the mask
		maskingCamera.backgroundColor = Color.black;  // Black background for white mask areas
		// A slight tilt rather than exactly zero.
		maskingCamera.transform.rotation = Quaternion.Euler(new Vector3(0.01f, 0, 0));  // Orthographic camera pointing down

		// Z range is sent once, so later edits to these fields do not reach shaders.
		Shader.SetGlobalFloat("_MinMaskPosZ", minMaskZ);
		Shader.SetGlobalFloat("_MaxMaskPosZ", maxMaskZ);
	}

	private void Update()
	{
		// Re-sent each frame so the shader follows camera moves and size changes; an
		// orthographicSize of zero would make tiling infinite.
		UpdateGlobalMaskParameters();
	}


	/// <summary>
	/// Maps world XY into mask UV: with orthographicSize 5 the view spans 10 units, tiling is 0.1,
	/// and a camera at x = 2 gives offset 0.5 - 0.2 = 0.3.
	/// </summary>
	private void UpdateGlobalMaskParameters()
	{
		// Calculate the global tiling parameters
		Vector2 globalTiling = new Vector2(1.0f / (maskingCamera.orthographicSize * 2), 1.0f / (maskingCamera.orthographicSize * 2));
		Shader.SetGlobalVector("_GlobalMaskTiling", new Vector4(globalTiling.x, globalTiling.y, 0, 0));

		Vector2 globalOffset = new Vector2(0.5f - maskingCamera.transform.position.x / (maskingCamera.orthographicSize * 2), 0.5f - maskingCamera.transform.position.y / (maskingCamera.orthographicSize * 2));
		Shader.SetGlobalVector("_GlobalMaskOffset", new Vector4(globalOffset.x, globalOffset.y, 0, 0));

		Shader.SetGlobalTexture("_GlobalMaskTexture", maskingCamera.targetTexture);
	}
}
