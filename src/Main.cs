/*
 * On Awake, finds one instance of each manager in the scene and caches it in a static property, so
 * other scripts reach them as Main.X without their own lookups. The two post-processing volumes
 * come from serialized fields rather than a search. The properties stay null until this Awake
 * runs, and a type with no active instance stays null afterwards.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Main : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector and copied to the static PostFXVolumeA and PostFXVolumeB in Awake.
	/// </summary>
	[SerializeField] UnityEngine.Rendering.Volume postFXVolumeA;
	[SerializeField] UnityEngine.Rendering.Volume postFXVolumeB;

	/// <summary>
	/// The setters are private, so only this Awake assigns these properties. Because they are
	/// static, they outlive the scene until another Main's Awake overwrites them.
	/// </summary>
	public static BuildingBlockPlacer BuildingBlockPlacer { get; private set; }
	public static GridManager GridManager { get; private set; }
	public static GridVisualizer GridVisualizer { get; private set; }
	public static InputManager InputManager { get; private set; }
	public static BuildingBlockPicker BuildingBlockPicker { get; private set; }
	public static Light Light { get; private set; }
	public static AudioManager AudioManager { get; private set; }
	public static SaveGameManager SaveGameManager { get; private set; }
	public static UndoManager UndoManager { get; private set; }
	public static UIPointerHandler UIPointerHandler { get; private set; }
	public static CursorManager CursorManager { get; private set; }
	public static CombinationManager CombinationManager { get; private set; }
	public static CameraController CameraController { get; private set; }
	/// <summary>
	/// Unlike the other properties, this one is not cached. Each access runs a new scene search, so
	/// it can find a ColorManager created after Awake, but every read pays for that search.
	/// </summary>
	public static ColorManager ColorManager => FindFirstObjectByType<ColorManager>();
	public static UIManager UIManager { get; private set; }
	public static Game Game { get; private set; }
	public static SceneLoadManager SceneLoadManager { get; private set; }
	public static ScreenshotTaker ScreenshotTaker { get; private set; }
	public static UIPopUpManager UIPopUpManager { get; private set; }
	public static ShimmerAnimator ShimmerAnimator { get; private set; }
	public static SettingsManager SettingsManager { get; private set; }
	public static ProgressManager ProgressManager { get; private set; }
	public static TooltipManager TooltipManager { get; private set; }
	public static UnityEngine.Rendering.Volume PostFXVolumeA { get; private set; }
	public static UnityEngine.Rendering.Volume PostFXVolumeB { get; private set; }
	public GameObject UIParentToActivateOnAwake;


	void Awake()
	{
		// This runs before the lookups because FindFirstObjectByType skips inactive objects by
		// default. Components under this parent can only be found once it is active.
		UIParentToActivateOnAwake.SetActive(true);
		Debug.Log("Main Awake");
		PostFXVolumeA = postFXVolumeA;
		PostFXVolumeB = postFXVolumeB;

		// Each lookup keeps whichever instance the search returns first, so a second instance of
		// the same type is never stored.
		BuildingBlockPlacer = FindFirstObjectByType<BuildingBlockPlacer>();
		GridManager = FindFirstObjectByType<GridManager>();
		GridVisualizer = FindFirstObjectByType<GridVisualizer>();
		InputManager = FindFirstObjectByType<InputManager>();
		BuildingBlockPicker = FindFirstObjectByType<BuildingBlockPicker>();
		Light = FindFirstObjectByType<Light>();
		AudioManager = FindFirstObjectByType<AudioManager>();
		SaveGameManager = FindFirstObjectByType<SaveGameManager>();
		UndoManager = FindFirstObjectByType<UndoManager>();
		UIPointerHandler = FindFirstObjectByType<UIPointerHandler>();
		CursorManager = FindFirstObjectByType<CursorManager>();
		CombinationManager = FindFirstObjectByType<CombinationManager>();
		CameraController = FindFirstObjectByType<CameraController>();
		UIManager = FindFirstObjectByType<UIManager>();
		Game = FindFirstObjectByType<Game>();
		SceneLoadManager = FindFirstObjectByType<SceneLoadManager>();
		ScreenshotTaker = FindFirstObjectByType<ScreenshotTaker>();
		UIPopUpManager = FindFirstObjectByType<UIPopUpManager>();
		ShimmerAnimator = FindFirstObjectByType<ShimmerAnimator>();
		SettingsManager = FindFirstObjectByType<SettingsManager>();
		ProgressManager = FindFirstObjectByType<ProgressManager>();
		TooltipManager = FindFirstObjectByType<TooltipManager>();
	}
}
