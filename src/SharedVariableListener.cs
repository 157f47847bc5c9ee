/*
 * Connects a particle system on the same GameObject to a SharedVariable. It subscribes on enable,
 * applies the current value straight away and unsubscribes on disable. Float variables set the
 * emission rate over time, and color variables set the start color.
 */
using UnityEngine;

public class SharedVariableListener : MonoBehaviour
{
    public SharedVariable variable;

    /// <summary>
    /// Applies the current value on enable, so the particles match the variable even if it changed
    /// while this component was disabled.
    /// </summary>
    private void OnEnable()
    {
        SubscribeToVariable();
        SetValue();
    }

    private void OnDisable()
    {
        UnsubscribeToVariable();
    }

    private void SubscribeToVariable()
    {
        variable.SubscribeListener(this);
    }
    
    private void UnsubscribeToVariable()
    {
        variable.UnsubscribeListener(this);
    }
    
    public void SetValue()
    {
        switch (variable.Type) 
        {
            // Emission and main are module structs, but writing to them changes the particle
            // system itself, so no assignment back is needed.
            case SharedVariable.VariableType.Float:
                var main = this.GetComponent<ParticleSystem>().emission;
                main.rateOverTime = variable.Value;
                break;

            case SharedVariable.VariableType.Color:
                var main2 = this.GetComponent<ParticleSystem>().main;
                Debug.Log("Color of particles changed, new color = " + variable.ColorValue.ToString());
                main2.startColor = variable.ColorValue;
                break;
        }

    }
}
