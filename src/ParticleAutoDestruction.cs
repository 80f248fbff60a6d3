/*
 * Checks every frame whether all particle systems on the object and its children have finished;
 * once they have, it runs the optional callback and destroys the object.
 */
using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour
{
    CallBack.Action action;

    public void OnCompleted(CallBack.Action action)
    {
        this.action = action;
    }

    void Update()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            if (particle.IsAlive())
            {
                return;
            }
        }
        if (action != null)
        {
            action();
        }
        GameObject.Destroy(this.gameObject);
    }
}
