/*
 * Destroys its object one second after its Start runs.
 */
using UnityEngine;

public class LiveTime : MonoBehaviour
{
    void Start()
    {
        Invoke("Dispose", 1f);
    }

    void Dispose()
    {
        GameObject.Destroy(this.gameObject);
    }
}
