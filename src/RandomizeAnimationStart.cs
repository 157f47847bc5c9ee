using UnityEngine;

/// <summary>
/// Gives each looped Animation in the animations array a random start point so copies of the same
/// clip do not move in step; the array must be filled first, for example by GetAnimationComponents.
/// </summary>
public class RandomizeAnimationStart : MonoBehaviour
{
    public Animation[] animations;

    public void GetAnimationComponents()
    {
        animations = GetComponentsInChildren<Animation>();
    }

    void OnEnable()
    {
        foreach (var animationComponent in animations)
        {
            foreach (AnimationState state in animationComponent)
            {
                // Generate a random start time within the animation length
                float randomStartTime = Random.Range(0f, state.length);

                // Set the animation's time to the random start time
                state.time = randomStartTime;

                // Play the animation
                animationComponent.Play(state.name);
            }
        }
    }
}
