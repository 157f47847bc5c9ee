/*
 * Plays a shimmer sweep up a set of blocks. It sets a shimmer width on the matching materials,
 * moves a global shader Y position from the blocks' lowest point to past their highest over
 * shimmerDuration, and spawns reward particles once along the way. Starting a new sweep stops the
 * running coroutine and sets the old blocks' width back to zero first. animatedBlocks holds the
 * blocks of the sweep in progress, so that reset can find them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShimmerAnimator : MonoBehaviour
{
    public GameObject rewardParticles;
    public Shader buildingBlockShader;
    public float shimmerWidth = 2.5f;
    public float shimmerDuration = 1f;
    [Range(0,1)]public float spawnParticlesAt = 0.5f;

    /// <summary>
    /// Handle of the running sweep, kept so a new call can stop it.
    /// </summary>
    private Coroutine animationCoroutine;
    private List<GameObject> animatedBlocks = new List<GameObject>();

    // Animate the shimmer effect
    public void AnimateShimmer(List<GameObject> _blocksToAnimate)
    {
        // Stopping the coroutine skips its own revert at the end, which is why the old blocks are
        // reverted just below.
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
        }

        // Revert any current shimmer animations before starting a new one
        RevertBlockMaterials(animatedBlocks);
        animatedBlocks = _blocksToAnimate;

        animationCoroutine = StartCoroutine(ShimmerCoroutine(_blocksToAnimate));
    }

    // Animate all blocks in the tower
    public void AnimateShimmer(List<BuildingBlock> _blocksToAnimate)
    {
        // Collects each block's GameObject and hands the list to the GameObject overload.
        List<GameObject> blocks = new List<GameObject>();
        foreach (var entry in _blocksToAnimate)
        {
            blocks.Add(entry.gameObject);
        }
        AnimateShimmer(blocks);
    }

    private IEnumerator ShimmerCoroutine(List<GameObject> _blocksToAnimate)
    {
        Debug.Log("Starting Shimmer Animation");

        // Wait a tiny bit so that this does not happen at the same time as other sound effects
        yield return new WaitForSeconds(.1f);

        // Set the shimmer width on all blocks using the building block shader
        foreach (GameObject currentBlock in _blocksToAnimate)
        {
            Debug.Log("Animating Block: " + currentBlock.name);
            MeshRenderer[] renderers = currentBlock.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer renderer in renderers)
            {
                // Only the first material's shader is checked, but when it matches, every material
                // on that renderer gets the width. Reading renderer.materials gives per-renderer
                // material instances.
                if (renderer.materials[0].shader == buildingBlockShader)
                {
                    Debug.Log("Found matching shader at " + renderer.gameObject.name);
                    for (int j = 0; j < renderer.materials.Length; j++)
                    {
                        renderer.materials[j].SetFloat("_ShimmerWidth", shimmerWidth);
                    }
                }
            }
        }

        float elapsedTime = 0f;
        bool particlesSpawned = false;

        (float shimmerStart, float shimmerEnd) = GetYBoundsOfGameObjects(_blocksToAnimate);
        // The band's width is added to the end point so the band moves fully past the top.
        // Example: bounds 0 to 10 with width 2.5 sweep from 0 to 12.5, and at half progress the
        // position is 6.25.
        shimmerEnd += shimmerWidth;

        while (elapsedTime < shimmerDuration)
        {
            float progress = elapsedTime / shimmerDuration;
            
            float shimmerY = Mathf.Lerp(shimmerStart, shimmerEnd, progress);

            // Spawns particles once, on the first frame whose progress is past spawnParticlesAt,
            // at the centre of the animated blocks.
            if(progress > spawnParticlesAt && !particlesSpawned)
            {
                Vector3 centre = UtilityBasic.GetCentreOfGameObjects(_blocksToAnimate);
                Instantiate(rewardParticles, centre, Quaternion.identity);
                particlesSpawned = true;
            }

            // A global shader value, so every material that reads _ShimmerPosY sees the same
            // position.
            Shader.SetGlobalFloat("_ShimmerPosY", shimmerY);

            // Progress is worked out before time is added, so the last frame has progress just
            // under 1 and the sweep never quite reaches shimmerEnd.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Revert the shimmer position
        RevertBlockMaterials(_blocksToAnimate);
        animatedBlocks = new List<GameObject>();
    }

    /// <summary>
    /// Sets the width back to zero on the same materials the sweep changed; the global Y position
    /// is left as it is.
    /// </summary>
    private void RevertBlockMaterials(List<GameObject> _blocksToAnimate)
    {
        foreach (GameObject currentBlock in _blocksToAnimate)
        {
            MeshRenderer[] renderers = currentBlock.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer renderer in renderers)
            {
                if (renderer.materials[0].shader == buildingBlockShader)
                {
                    for (int j = 0; j < renderer.materials.Length; j++)
                    {
                        renderer.materials[j].SetFloat("_ShimmerWidth", 0f); //so that it does not spwaw after the animation is done
                    }
                }
            }
        }
    }

    // Function to get the minimum and maximum Y values of a list of GameObjects
    public (float minY, float maxY) GetYBoundsOfGameObjects(List<GameObject> gameObjects)
    {
        // An empty list gives (0, 0). If the list has blocks but none use the shader, the starting
        // values come back unchanged: float.MaxValue and float.MinValue.
        if (gameObjects.Count == 0)
        {
            return (0, 0);
        }

        float minY = float.MaxValue;
        float maxY = float.MinValue;

        foreach (GameObject gameObject in gameObjects)
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in renderers)
            {
                // Checks renderer.material, the first material only, and uses the renderer's
                // world-space bounds.
                if (renderer.material.shader == buildingBlockShader)
                {
                    Bounds bounds = renderer.bounds;

                    if (bounds.min.y < minY)
                    {
                        minY = bounds.min.y;
                    }

                    if (bounds.max.y > maxY)
                    {
                        maxY = bounds.max.y;
                    }
                }
            }
        }

        return (minY, maxY);
    }
}
