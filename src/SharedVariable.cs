/*
 * A shared asset holding either a float or a color, chosen by its type field. Setting either value
 * stores it and then calls SetValue on every subscribed listener that is not null. The listener
 * list exists only in memory: it is created on the first subscribe and is not saved with the
 * asset.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

/// <summary>
/// The menu creates a float asset by default, but the type field can be switched to Color in the
/// inspector.
/// </summary>
[CreateAssetMenu(fileName = "NewFloatVariable", menuName = "SharedVariables/Float")]
public class SharedVariable : ScriptableObject
{
    public enum VariableType
    {
        Float, 
        Color
    }

    [SerializeField] private VariableType type;

    public VariableType Type { get { return type; } }

    [SerializeField] private float value;
    /// <summary>
    /// The setter pushes every assignment to the listeners, even when the new value equals the old
    /// one.
    /// </summary>
    public float Value
    {
        get { return value; }
        set 
        { 
            this.value = value; 

            if(listeners != null)
            {
                foreach (SharedVariableListener listener in listeners)
                {
                    if(listener != null)
                    {
                        listener.SetValue();
                    }
                }
            }
        }
    }

    [SerializeField] private Color color = Color.white;
    public Color ColorValue
    {
        get { return color; } 
        set
        {
            color = value;

            if (listeners != null)
            {
                foreach (SharedVariableListener listener in listeners)
                {
                    if (listener != null)
                    {
                        listener.SetValue();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stays null until the first SubscribeListener call, so both setters and UnsubscribeListener
    /// check for null first.
    /// </summary>
    [System.NonSerialized] // This is necessary, for we don't want this to be serialized on disc but only in memory
    private System.Collections.Generic.List<SharedVariableListener> listeners;

    public void SubscribeListener(SharedVariableListener listener)
    {
        if(listeners == null) 
        { 
            listeners = new System.Collections.Generic.List<SharedVariableListener>();
        }

        // There is no duplicate check: a listener added twice is notified twice, and each Remove
        // takes out only one copy.
        listeners.Add(listener);
    }

    public void UnsubscribeListener(SharedVariableListener listener)
    {
        if(listeners != null && listeners.Contains(listener)) 
        {
            listeners.Remove(listener);
        }
    }
}
