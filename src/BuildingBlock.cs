/*
 * Controls one placeable block: its visuals, mirroring, depth placement, material swaps and tween
 * feedback. Awake takes the first child as the pivot, records the offset between root and pivot,
 * moves the pivot's other children under a new flip parent and snapshots each mesh renderer's
 * materials. GetZPosition casts rays along +z from the block's raycast points against the placer's
 * depth layer and builds a ladder of candidate depths around the hits. CheckFlipping uses the same
 * rays to decide whether to mirror the flip parent. The two ReplaceMaterials overloads swap
 * materials, and RestoreOriginalMaterials undoes them from the Awake snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MyBox;
using NoiOAudioManagement;
using Sirenix.OdinInspector;
using UnityEngine;
using Random = UnityEngine.Random;


public class BuildingBlock : MonoBehaviour
{
    public enum DepthSampleMode {Greatest, Lowest, Random}
    /// <summary>
    /// AlwaysUnlocked and Unlocked both count as unlocked in the Unlocked property.
    /// </summary>
    public enum UnlockState {AlwaysUnlocked, Locked, Unlocked}

    /// <summary>
    /// Root position minus pivot position, taken in Awake; e.g. a root at (2, 0, 0) with its pivot
    /// at (1.5, 0, 0) gives (0.5, 0, 0).
    /// </summary>
    private Vector3 visualOffset;

    public Vector3 VisualOffset
    {
        get { return visualOffset; }
    }

    [SerializeField]
    private bool flipped;

    public bool Flipped
    {
        get { return flipped; }
    }

    /// <summary>
    /// Created in Awake as the pivot's only child, holding every visual that Flip mirrors.
    /// </summary>
    private Transform flipParent;
    private Transform pivotParent;

    [SerializeField]
    public int saveID;
    public Texture2D previewImage;
    public int priorityInPicker;

   
    public List<CellTag> categoryTags = new List<CellTag>();

    [SerializeField]
    private MeshRenderer mainRenderer;

    public MeshRenderer MainRenderer
    {
        get { return mainRenderer; }
    }

    public Vector2Int GridPos
    {
        get { return UtilityBasic.V3toV2Int(transform.position); }
    }

    public List<GridCell> cells = new List<GridCell>();
    [HideInInspector]
    public float punchStrength = 0.1f;

    [SerializeField]
    public List<Vector3> raycastPositions = new List<Vector3>();
    
    /// <summary>
    /// Added to every depth that GetZPosition returns.
    /// </summary>
    [SerializeField]
    private float zOffset;

    [SerializeField]
    public bool raycastForZDepth;

    [SerializeField]
    public DepthSampleMode depthSampleMode;
    [SerializeField]
    public int additionalDepthSteps;
    [SerializeField]
    public UnlockState unlockState;
    [SerializeField]
    public float previewAnimLength = 0.2f;
    [SerializeField]
    public float placementAnimLength = 0.2f;
    [SerializeField]
    public Ease placementEase;
    [SerializeField]
    public Ease previewEase = Ease.OutBack;

    [SerializeField] public int soundIntensity = 1;
    [SerializeField] public bool overwritePlacementSound;
    [SerializeField] public SoundSetupContainer customPlacementSound;

    /// <summary>
    /// Keyed by renderer. RestoreOriginalMaterials indexes it directly, so a renderer added after
    /// the last UpdateOriginalMaterials call makes that lookup throw.
    /// </summary>
    private Dictionary<MeshRenderer, Material[]> originaMaterials = new();


    /// <summary>
    /// Fewer occupied cells give a finer subdivision: 0 or 1 cell gives 8, 2–4 give 4, 5–6 give 2,
    /// and 7 or more give 1. The placer's allowGridSubdivisions switch forces 1 for every block.
    /// </summary>
    public int GridSubdivision
    {
        get
        {
            if (!Main.BuildingBlockPlacer.allowGridSubdivisions)
            {
                return 1;
            }
            
            if (cells.Count > 6) return 1;
            if (cells.Count > 4) return 2;
            if (cells.Count > 1) return 4;
            return 8;
        }
    }

    public bool Unlocked
    {
        get { return unlockState == UnlockState.AlwaysUnlocked || unlockState == UnlockState.Unlocked; }
    }

    public Vector3 GetPivotPosition
    {
        get { return pivotParent.position; }
    }


    /// <summary>
    /// Starts from a zero-size box at the root position, so the root point is always inside. It
    /// then encloses every child renderer without a ParticleSystem, unless a CustomIconBounds in
    /// the children supplies its own bounds. The result is the rounded x × y area, e.g. 1.5 × 2.2 =
    /// 3.3 gives 3, and an area below 0.5 gives 0.
    /// </summary>
    public void CalculateSoundIntensity() 
    {
        soundIntensity = 1;
        Bounds _modelBounds = new Bounds(gameObject.transform.position, Vector3.zero);

        foreach (Renderer _renderer in gameObject.GetComponentsInChildren<Renderer>()) {
            if (!_renderer.gameObject.GetComponent<ParticleSystem>()) {
                _modelBounds.Encapsulate(_renderer.bounds);
            }
        }

        if (gameObject.GetComponentInChildren<CustomIconBounds>())
        {
            _modelBounds = gameObject.GetComponentInChildren<CustomIconBounds>().CustomBounds;
        }


        soundIntensity = Mathf.RoundToInt(_modelBounds.size.x * _modelBounds.size.y);
            
        
    }



    /// <summary>
    /// Order matters here: the pivot must be the first child, and the offset is measured before the
    /// flip parent is added.
    /// </summary>
    void Awake()
    {
        pivotParent = transform.GetChild(0);
        visualOffset = transform.position - pivotParent.position;
        SetupFlipParent();
        UpdateOriginalMaterials();
    }

    public void UpdateOriginalMaterials()
    {
        originaMaterials.Clear();
        foreach (MeshRenderer _renderer in GetComponentsInChildren<MeshRenderer>())
        {
            originaMaterials.Add(_renderer, _renderer.sharedMaterials);
        }
    }

    /// <summary>
    /// Inserts a new object at sibling index 0 under the pivot and moves the pivot's other children
    /// under it. Taking index 1 each time works because every move shrinks childCount, and the loop
    /// ends with the flip parent as the only child.
    /// </summary>
    void SetupFlipParent()
    {
        flipParent = new GameObject().transform;
        flipParent.parent = pivotParent;
        flipParent.localPosition = Vector3.zero;
        flipParent.SetSiblingIndex(0);
        while (pivotParent.childCount > 1)
        {
            pivotParent.GetChild(1).parent = flipParent;
        }
    }

    /// <summary>
    /// The grid position is not used; placement only plays the punch animation.
    /// </summary>
    public void OnPlace(Vector2Int _gridPosition)
    {
        PlayPlacementAnimation();
    }
    
    /// <summary>
    /// Punches the pivot's scale with 10 vibrations and elasticity 1, then forces the scale back to
    /// one so that repeated punches cannot leave it off size.
    /// </summary>
    public void PlayPlacementAnimation() {

        transform.GetChild(0).DOPunchScale(Vector3.one * punchStrength, 
            placementAnimLength, 
            10, 
            1.0f).SetEase(placementEase).OnComplete(() =>
        {
            transform.GetChild(0).localScale = Vector3.one;
        });
    }

    public void OnDestroyBlock()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// With animation the pivot grows from zero to one; without it the scale is left as it is.
    /// </summary>
    public void OnPreviewInstantiate(bool _animate = true)
    {
        if (_animate)
        {
            transform.GetChild(0).localScale = Vector3.zero;
            transform.GetChild(0).DOScale(Vector3.one, previewAnimLength).
                SetEase(previewEase).OnComplete(() => 
                {
                    transform.GetChild(0).localScale = Vector3.one;
                });
        }
    }

    /// <summary>
    /// Returns a z position taken from a sorted ladder of depths. The start is a raycast hit chosen
    /// by depthSampleMode, or the grid's z when raycasting is off or nothing is hit.
    /// currentDepthIndex is a step offset from that start; it is clamped to the ladder's ends and
    /// written back. Example without raycasting, grid z 0 and no additional steps: the ladder runs
    /// from -2.0 to 2.0 in 0.4 steps, giving 11 entries with the start at index 5, so an offset of
    /// 7 returns 2.0 + zOffset and is written back as 5.
    /// </summary>
    public float GetZPosition(ref int currentDepthIndex)
    {
        List<float> _depths = new List<float>();
        float _selectedZ = Main.GridManager.GridPositionZ;
        if (raycastForZDepth)
        {
            foreach (RaycastHit _hit in GetDepthRaycastHits(Flipped))
            {
                _depths.Add(_hit.point.z);
            }
            // Keeps at least one depth in the list, so the selection below and the later Max/Min
            // calls never see an empty list.
            if (_depths.Count == 0)
            {
                _depths.Add(_selectedZ);
            }
            // Sorting lets the Greatest and Lowest modes take the last and first entries.
            _depths.Sort();
            _depths = _depths.Distinct().ToList();
            switch (depthSampleMode)
            {
                case DepthSampleMode.Random:_selectedZ = _depths[Random.Range(0, _depths.Count)]; break;
                case DepthSampleMode.Greatest:_selectedZ = _depths[_depths.Count-1]; break;
                case DepthSampleMode.Lowest:_selectedZ = _depths[0]; break;
                default: _selectedZ = Main.GridManager.GridPositionZ;break;
                
            }
        }

       
        

        // Without raycasting the list is still empty here, so the grid's z becomes the only depth.
        if (!raycastForZDepth)
        {
            _depths.Add(_selectedZ);
        }
        
       
        
        
        // Gaps wider than one step are split evenly: depths 0 and 1.0 give floor(1.0 / 0.4) = 2
        // extra steps of 1.0 / 3, inserting about 0.333 and 0.667, and i then skips the inserted
        // entries.
        float _depthStepSize = 0.4f;
        for (int i = 0; i < _depths.Count - 1; i++)
        {
            float _currentDepth = _depths[i];
            float _nextDepth = _depths[i + 1];
            float _difference = _nextDepth - _currentDepth;
            if (_difference > _depthStepSize)
            {
                int _extraSteps = Mathf.FloorToInt(_difference / _depthStepSize);
                float _calculatedSteps = _difference / (_extraSteps + 1);
                for (int i2 = 1; i2 <= _extraSteps; i2++)
                {
                    _depths.Insert(i + i2, _currentDepth + _calculatedSteps * i2);
                }
                i += _extraSteps;
            }
        }
        
        
        // Adds 5 + additionalDepthSteps entries 0.4 apart above the highest depth and the same
        // number below the lowest, so the offset can move beyond the hits.
        for (int i = 0; i < 5 + additionalDepthSteps; i++)
        {
            _depths.Add(_depths.Max() + _depthStepSize);   
        }
        for (int i = 0; i < 5 + additionalDepthSteps; i++)
        {
            _depths.Insert(0, _depths.Min() - _depthStepSize);   
        }
        // Merges depths under 0.02 apart; only the later of each close pair is removed, so the
        // sampled depth is looked up within that distance.
        _depths = RemoveCloseEntries(_depths, 0.02f);
        
        // Finds the start depth again after merging; the clamp on the next line keeps the index in
        // range.
        int _selectedDepthIndex = _depths.FindIndex(depth => Mathf.Abs(depth - _selectedZ) < 0.02f);
        int _selectedDepthIndexClamped = Mathf.Clamp(_selectedDepthIndex + currentDepthIndex, 0, _depths.Count - 1);
        currentDepthIndex = Mathf.Clamp(currentDepthIndex, -_selectedDepthIndex, (_depths.Count - 1) - _selectedDepthIndex);
        return _depths[_selectedDepthIndexClamped] + zOffset;
    }

    /// <summary>
    /// Works in place on the sorted list and returns it. Each kept entry drops following neighbours
    /// closer than tolerance, comparing against itself rather than the dropped entry: 0, 0.015,
    /// 0.03 with tolerance 0.02 drops 0.015 and keeps 0.03.
    /// </summary>
    private List<float> RemoveCloseEntries(List<float> depths, float tolerance)
    {
        for (int i = 0; i < depths.Count - 1; i++)
        {
            while (i < depths.Count - 1 && Mathf.Abs(depths[i] - depths[i+1]) < tolerance)
            {
                depths.RemoveAt(i+1);
            }
        }
        return depths;
    }

    /// <summary>
    /// Collects every hit of one ray per raycast position, cast along +z from 10 units toward -z
    /// for 1000 units, so stacked surfaces give several depths. With _flipX each point is mirrored
    /// in x about the pivot's world position and brought back to local space, matching the mirrored
    /// visuals; e.g. a point 0.3 right of the pivot is cast 0.3 left of it.
    /// </summary>
    public List<RaycastHit> GetDepthRaycastHits(bool _flipX)
    {

        List<RaycastHit> _hits = new List<RaycastHit>();
        // The block's own colliders, inactive ones included, are turned off so the rays cannot hit
        // the block itself, and they are turned on again after casting.
        foreach (Collider _col in GetComponentsInChildren<Collider>(true)) {_col.enabled = false;}

        foreach (Vector3 raycastPosition in raycastPositions)
        {
            Vector3 pivotPoint = transform.GetChild(0).position;
            Vector3 localRaycast = transform.TransformPoint(raycastPosition);
            Vector3 pointAroundGlobalX = pivotPoint + Vector3.Scale(localRaycast - pivotPoint, new Vector3(-1f, 1f, 1f));
            // The local point is added to the root position as an offset, without the root's
            // rotation or scale.
            Vector3 rayCastPos = transform.position + Vector3.back * 10f +
                                 (_flipX ? transform.InverseTransformPoint(pointAroundGlobalX) : raycastPosition);
            Debug.DrawRay(rayCastPos, Vector3.forward * 100f, Color.red, 2.0f);
            RaycastHit[] _raycastHits = Physics.RaycastAll(new Ray(rayCastPos, Vector3.forward), 1000f,
                (int)Main.BuildingBlockPlacer.depthColliderLayer);
            _hits.AddRange(_raycastHits);
        }

        foreach (Collider _col in GetComponentsInChildren<Collider>(true)) {_col.enabled = true;}

        return _hits;
    }

    /// <summary>
    /// Flips only when the normal rays hit nothing but the mirrored ones do. The placer's ForceFlip
    /// inverts that result, so forcing a block that would flip leaves it unflipped; with raycasting
    /// off, ForceFlip alone decides.
    /// </summary>
    public void CheckFlipping()
    {
        bool _shouldFlip = false;
        if (raycastForZDepth)
        {
            bool _regularHit = GetDepthRaycastHits(false).Count > 0;
            bool _flippedHit = GetDepthRaycastHits(true).Count > 0;
            _shouldFlip = !_regularHit && _flippedHit;
        }

        if (Main.BuildingBlockPlacer.ForceFlip && !_shouldFlip || _shouldFlip && !Main.BuildingBlockPlacer.ForceFlip)
        {
            Flip();
        }
        else
        {
            UnFlip();
        }
    }

    /// <summary>
    /// Mirrors only the flip parent, so everything under the pivot is mirrored about the pivot
    /// while the root keeps its scale.
    /// </summary>
    public void Flip()
    {
        flipParent.localScale = new Vector3(-1f, 1f, 1f);
        flipped = true;
    }

    public void UnFlip()
    {
        flipParent.localScale = new Vector3(1f, 1f, 1f);
        flipped = false;
    }

    /// <summary>
    /// Fills every slot of each renderer on layer 6 with the same material, keeping the slot count;
    /// renderers on other layers are untouched.
    /// </summary>
    public void ReplaceMaterials(Material _replaceMaterial)
    {
        foreach (MeshRenderer _renderer in GetComponentsInChildren<MeshRenderer>())
        {
            if (_renderer.gameObject.layer == 6)
            {
                Material[] _newMats = new Material[_renderer.sharedMaterials.Length];
                Array.Fill(_newMats, _replaceMaterial);
                _renderer.sharedMaterials = _newMats;
            }

        }

    }
    
    /// <summary>
    /// Asks the brush for a replacement for each slot, where null keeps the slot, and writes back
    /// only renderers that changed. It reads the current materials, so it applies on top of earlier
    /// replacements.
    /// </summary>
    public void ReplaceMaterials(PaintBrush _paintBrush)
    {
        foreach (MeshRenderer _renderer in gameObject.GetComponentsInChildren<MeshRenderer>())
        {
            Material[] _newMats = _renderer.sharedMaterials;
            bool _hasReplaced = false;
            for (int i = 0; i < _newMats.Length; i++)
            {
                Material _replacement = _paintBrush.GetReplacement(_newMats[i]);
                if (_replacement != null)
                {
                    _newMats[i] = _replacement;
                    _hasReplaced = true;
                }

            }
            if(_hasReplaced)
                _renderer.sharedMaterials = _newMats;
        }

    }
    /// <summary>
    /// Puts back the snapshot from the last UpdateOriginalMaterials call.
    /// </summary>
    public void RestoreOriginalMaterials()
    {
        foreach (MeshRenderer _renderer in GetComponentsInChildren<MeshRenderer>())
        {
            _renderer.sharedMaterials = originaMaterials[_renderer];

        }

    }
}
