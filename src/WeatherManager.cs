/*
 * Each public method just calls the matching blend method on Main.ColorManager, keeping no state
 * of its own.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    private void Start()
    {
    }
    
    public void Rain()
    {
        Main.ColorManager.BlendToRain();
    }

    public void Sun()
    {
        Main.ColorManager.BlendToSun();
    }

    public void Night()
    {
        Main.ColorManager.BlendToNight();
    }
}
