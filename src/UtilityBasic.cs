using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UtilityBasic : MonoBehaviour
{
    private static CoroutineRunner _runner;

    public static Vector3 Vector3SmoothStep(Vector3 from, Vector3 to, float t)
    {
        Vector3 vAxis = Vector3.zero;
        vAxis.x = Mathf.SmoothStep(from.x, to.x, t);
        vAxis.y = Mathf.SmoothStep(from.y, to.y, t);
        vAxis.z = Mathf.SmoothStep(from.z, to.z, t);
        return vAxis;
    }

    //clears the console log
    public static void ClearConsole()
    {
        // Resolves only inside the Unity editor, where the UnityEditor assembly is loaded, so call
        // this from editor code only.
        var logEntries = Type.GetType("UnityEditor.LogEntries,UnityEditor.dll");
        var clearMethod = logEntries.GetMethod("Clear", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        clearMethod.Invoke(null, null);
    }

    //calculation to get a direction
    public static float Vector2Angle360(Vector2 from, Vector2 to)
    {
        Vector3 fromv3 = new Vector3(from.x, from.y, 0);
        Vector3 tov3 = new Vector3(to.x, to.y, 0);

        Vector3 diff = tov3 - fromv3;
        // Angle is measured counterclockwise from up, in 0 to 360. Example: to minus from of (1,0)
        // rotates up by -90 degrees, reported as 270.
        return Quaternion.FromToRotation(Vector3.up, diff).eulerAngles.z;
    }

    //Convert between vector3 and vector2
    public static Vector2 V3toV2(Vector3 input)
    {
        return new Vector2(input.x, input.y);
    }
    public static Vector3 V2toV3(Vector2 input)
    {
        return new Vector3(input.x, input.y, 0);
    }
    public static Vector3 V2InttoV3(Vector2Int input)
    {
        return new Vector3((float)input.x, (float)input.y, 0);
    }
    public static Vector2Int V3toV2Int(Vector3 input)
    {
        // RoundToInt sends halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4. The z
        // value is dropped.
        return new Vector2Int(Mathf.RoundToInt(input.x), Mathf.RoundToInt(input.y));
    }
    public static Vector2 RotateVector2(Vector2 input, float degrees)
    {
        Quaternion rotation = Quaternion.Euler(0f, 0f, degrees);
        // Positive degrees turn counterclockwise about z; the cast drops z, which stays 0 for a 2D
        // input.
        return (Vector2)(rotation * input);
    }

    //rounding that includes good calculation with decimals
    public static float Round(float value, int digits)
    {
        // Example: Round(3.14159, 2) uses mult 100, so 314.159 rounds to 314 and then 3.14.
        // Negative digits round to tens, hundreds and so on.
        float mult = Mathf.Pow(10.0f, (float)digits);
        return Mathf.Round(value * mult) / mult;
    }
    //Array manipulation
    public static T[] InsertIntoArray<T>(T[] array, T insertObject, int insertPosition)
    {
        //create a new larger array
        T[] out_array = new T[array.Length + 1];

        //add all elements of the old array up until the insert position
        for (int i = 0; i < insertPosition; i++)
        {
            // insertPosition must be from 0 to array.Length inclusive; array.Length appends at the
            // end.
            out_array[i] = array[i];
        }

        //insert the new element at the insert position
        out_array[insertPosition] = insertObject;

        //add the remaining elements to the array
        for (int i = insertPosition + 1; i < out_array.Length; i++)
        {
            // Elements after the insert shift up by one. Example: [a,b,c] with x at 1 gives
            // [a,x,b,c].
            out_array[i] = array[i - 1];
        }

        return out_array;
    }
    public static List<T> ArrayToList<T>(T[] array)
    {
        List<T> outputList = new List<T>();

        foreach (T element in array)
        {
            outputList.Add(element);
        }

        return outputList;
    }

    //Randomness
    /// <summary>
    /// returns a random float within the range of a given vector2
    /// </summary>
    public static float GetRandomFromVector2Range(Vector2 minMax)
    {
        // x is the minimum and y the maximum; the float overload can return either end.
        return UnityEngine.Random.Range(minMax.x, minMax.y);
    }

    //Color Manipulation
    public static Color HSVToRGB(Vector3 HSVInput)
    {
        // Each component is expected in 0 to 1, hue included.
        return Color.HSVToRGB(HSVInput.x, HSVInput.y, HSVInput.z);
    }
    public static Vector3 RGBToHSV(Color RGBInput)
    {
        Vector3 HSVOutput = Vector3.zero;
        Color.RGBToHSV(RGBInput, out HSVOutput.x, out HSVOutput.y, out HSVOutput.z);
        return HSVOutput;
    }
    public static List<GameObject> GetAllGameobjectInScene(bool includeInactive)
    {
        List<GameObject> _gameObjectList = new List<GameObject>();
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            // Scenes that are still loading are skipped.
            if (SceneManager.GetSceneAt(i).isLoaded)
            {
                foreach (GameObject gameObject in SceneManager.GetSceneAt(i).GetRootGameObjects())    //loop all gameObject in scene
                {
                    foreach (Transform transform in gameObject.GetComponentsInChildren<Transform>(includeInactive)) //loop all transforms in gameObject
                    {
                        if (includeInactive || transform.gameObject.activeInHierarchy) //filter out inactive objects
                        {
                            _gameObjectList.Add(transform.gameObject);
                        }
                    }
                }
            }
        }
        return _gameObjectList;
    }
    public static List<T> GetAllObjectsOfType<T>(bool includeInactive)
    {
        List<T> _list = new List<T>();
        // Searches only the active scene, while FindObjectsInLoadedScene covers every loaded
        // scene.
        foreach (GameObject gameObject in SceneManager.GetActiveScene().GetRootGameObjects())    //loop all gameObject in scene
        {
            _list.AddRange(gameObject.GetComponentsInChildren<T>(includeInactive));

        }
        return _list;
    }

    public static T[] CloneArray<T>(T[] sourceArray)
    {
        // Shallow copy: reference-type elements are shared with the source array.
        T[] temp = new T[sourceArray.Length];


        for (int i = 0; i < sourceArray.Length; i++)
        {
            temp[i] = sourceArray[i];
        }

        return temp;
    }

    public static T FindObjectInLoadedScene<T>()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).isLoaded)
            {
                foreach (GameObject gameObject in SceneManager.GetSceneAt(i).GetRootGameObjects())    //loop all gameObject in scene
                {
                    // Returns the first match in scene order, then root order. If nothing matches,
                    // the result is default(T), which is null for reference types.
                    if (gameObject.GetComponentInChildren<T>() != null)
                    {
                        return gameObject.GetComponentInChildren<T>();
                    }
                }
            }

        }
        return default(T);
    }
    public static List<T> FindObjectsInLoadedScene<T>(bool includeInactive = false)
    {
        List<T> _objectList = new List<T>();

        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).isLoaded)
            {
                foreach (GameObject gameObject in SceneManager.GetSceneAt(i).GetRootGameObjects())    //loop all gameObject in scene
                {
                    foreach (T foundObject in gameObject.GetComponentsInChildren<T>(includeInactive))
                    {
                        _objectList.Add(foundObject);
                    }
                }
            }

        }

        return _objectList;
    }

    /// <summary>
    /// Check if an array contains an object
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="array"></param>
    /// <returns>bool if object is in array or not</returns>
    public static bool ArrayContains<T>(T obj, T[] array)
    {
        foreach (var item in array)
        {
            // Uses Equals, so types that override it compare by value and other reference types
            // compare by identity; a null slot matches only a null object.
            if (Equals(item, obj))
            {
                return true;
            }
        }
        return false;
    }

    public static Vector2 Vector2FromAngle(float angle)
    {
        // Zero degrees points along +x and angles grow counterclockwise. This differs from
        // Vector2Angle360, which measures from up. Example: 90 gives (0,1).
        angle *= Mathf.Deg2Rad;

        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }

    public static void DrawDebugCross(Vector2 position, Color color, float size = 1f, float duration = 3f)
    {
        // size is the full length of each arm, with half on each side of position.
        Debug.DrawLine(position + Vector2.up * size * 0.5f, position + Vector2.down * size * 0.5f, color, duration);
        Debug.DrawLine(position + Vector2.right * size * 0.5f, position + Vector2.left * size * 0.5f, color, duration);
    }

    public static void DrawDebugCirlce(Vector3 centre, float radius, Color color, int segments = 24, float duration = 3f)
    {
        // Negative segments skip the loop and draw nothing, without a warning.
        if (segments == 0)
        {
            Debug.LogWarning("Can't draw circle with zero segments.");
            return;
        }
        for (int i = 0; i < segments; i++)
        {
            // Each step covers 360/segments degrees, starting from up. Example: 24 segments gives
            // 15 degree steps.
            float angleA = (360f / segments) * i;
            float angleB = (360f / segments) * (i + 1);

            Vector3 from = centre + Quaternion.Euler(0, 0, angleA) * Vector3.up * radius;
            Vector3 to = centre + Quaternion.Euler(0, 0, angleB) * Vector3.up * radius;

            Debug.DrawLine(from, to, color, duration);
        }
    }
    public static void DrawGizmoCirlce(Vector3 centre, float radius, int segments = 24)
    {
        if (segments == 0)
        {
            Debug.LogWarning("Can't draw circle with zero segments.");
            return;
        }
        for (int i = 0; i < segments; i++)
        {
            float angleA = (360f / segments) * i;
            float angleB = (360f / segments) * (i + 1);

            Vector3 from = centre + Quaternion.Euler(0, 0, angleA) * Vector3.up * radius;
            Vector3 to = centre + Quaternion.Euler(0, 0, angleB) * Vector3.up * radius;

            // Uses the current Gizmos.color, and only draws when called from a gizmo drawing
            // callback.
            Gizmos.DrawLine(from, to);
        }
    }

    public static float CompareHSVColors(Vector3 _color1HSV, Vector3 _color2HSV)
    {
        // Hue sits on a 0 to 1 circle, so a difference of 1 wraps to 0.
        float compareHue = Mathf.Abs(_color1HSV.x - _color2HSV.x) % 1;
        float compareSat = Mathf.Abs(_color1HSV.y - _color2HSV.y);
        float compareValue = Mathf.Abs(_color1HSV.z - _color2HSV.z);
        //for compare the Hue we need to know that a hue of 0.9 is matching a color of 0.1, colors are in a circle
        if (compareHue > 0.5f)
        {
            compareHue = 1.0f - compareHue;
        }

        //add more emphasis to matching the hue
        compareHue *= 2;

        // Result runs from 0 for identical colours to 1 at most. Example: hues 0.9 and 0.1 differ
        // by 0.8, which wraps to 0.2 and doubles to 0.4. With equal sat and value this gives
        // 0.4/3, about 0.13.
        return (compareHue + compareSat + compareValue) / 3;
    }
    public static float CompareHSVColors(Color _color1, Color _color2)
    {
        Vector3 _color1HSV = RGBToHSV(_color1);
        Vector3 _color2HSV = RGBToHSV(_color2);

        return CompareHSVColors(_color1HSV, _color2HSV);

    }

    public static Vector3 GetCentreOfGameObjects(List<GameObject> gameObjects)
    {
        if (gameObjects.Count == 0)
        {
            return Vector3.zero;
        }
        // The first object's position is always inside the bounds, even if it lies outside every
        // renderer. Objects without renderers add nothing else.
        Bounds _bounds = new Bounds(gameObjects[0].transform.position, Vector3.zero);

        foreach (GameObject g in gameObjects)
        {
            foreach (Renderer r in g.GetComponentsInChildren<Renderer>())
            {
                _bounds.Encapsulate(r.bounds);
            }
        }

        return _bounds.center;
    }
    public static Vector3 GetCentreOfGameObject(GameObject _gameObject)
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(_gameObject);
        return GetCentreOfGameObjects(list);
    }

    /// <summary>
    /// Coroutine runner. Use UtilityBasic.Runner to get the singleton instance of this script.
    /// </summary>
    private class CoroutineRunner : MonoBehaviour { }

    //get the singleton instance
    private static CoroutineRunner Runner
    {
        get
        {
            // Unity's bool check is also false for a destroyed runner, so a new one is created
            // after destruction.
            if (!_runner)
            {
                _runner = new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>();
                DontDestroyOnLoad(_runner.gameObject);
                // Hidden from the hierarchy and never saved with the scene.
                _runner.gameObject.hideFlags = HideFlags.HideAndDontSave;
            }
            return _runner;
        }
    }

    /// <summary>
    /// Invoke a method with a delay using coroutines.
    /// </summary>
    /// <param name="waitTime">number of seconds to wait</param>
    /// <param name="methodToExecute">method to be executed</param>
    /// <returns>The coroutine to continue using.</returns>
    public static Coroutine InvokeDelayed(float waitTime, Action methodToExecute)
    {
        // The runner survives scene loads, so pending calls still fire after a scene change.
        return Runner.StartCoroutine(WaitAndExecuteCoroutine(waitTime, methodToExecute));
    }

    private static IEnumerator WaitAndExecuteCoroutine(float waitTime, Action methodToExecute)
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the call back until time
        // resumes.
        yield return new WaitForSeconds(waitTime);
        // A null action is skipped.
        methodToExecute?.Invoke();
    }
}
