/*
 * Spawns one-shot visual effects from Resources prefabs at given objects or positions. The two
 * explosion methods each spawn 30 rigidbody pieces with a random direction scaled to speed 6. The
 * particle methods place prefabs and copy colour, mesh or rotation from the source.
 */
using UnityEngine;

public class EffectManager : SharedInstance<EffectManager>
{
    public void CubeExplosion(GameObject obj, Color c)
    {
        // The active skin's bullet prefab is reused as debris.
        string path = SharedInstance<SkinManager>.Instance.GetUsedSkin().bulletPath;
        for (int i = 0; i < 30; i++)
        {
            GameObject cube = GameObject.Instantiate(Resources.Load(path)) as GameObject;
            cube.transform.position = obj.transform.position;
            Rigidbody r = cube.gameObject.GetComponent<Rigidbody>();
            // Unlike x and z, y is not shifted by 180. Normalising and multiplying by 6 fixes the
            // speed at 6, whatever the random values.
            Vector3 temp = new Vector3(Utils.RandomNum(0, 360) - 180, Utils.RandomNum(0, 360), Utils.RandomNum(0, 360) - 180).normalized * 6;
            r.velocity = temp;
            cube.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // Only these pieces get a LiveTime component; the coin pieces below do not.
            cube.AddComponent<LiveTime>();
        }
    }
    public void CoinExplosion(GameObject obj)
    {
        for (int i = 0; i < 30; i++)
        {
            GameObject cube = GameObject.Instantiate(Resources.Load("prefabs/coinEffect")) as GameObject;
            cube.transform.position = obj.transform.position;
            cube.transform.Translate(Vector3.up * 1f);
            Rigidbody r = cube.gameObject.GetComponent<Rigidbody>();
            Vector3 temp = new Vector3(Utils.RandomNum(0, 360) - 180, Utils.RandomNum(0, 360), Utils.RandomNum(0, 360) - 180).normalized * 6;
            r.velocity = temp;
            // The velocity vector also serves as a random rotation.
            cube.transform.localEulerAngles = temp;
            cube.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }
    public void MoziSplit(Vector3 angle, Vector3 pos)
    {
    }
    public void Hit(GameObject obj, Vector3 pos)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load("particles/prefabs/lingxing")) as GameObject;
        effect.transform.position = pos;
        effect.transform.localEulerAngles = obj.transform.localEulerAngles;
        // The main module is a proxy, so assigning through the copy changes the particle system.
        var set = effect.transform.GetComponentInChildren<ParticleSystem>().main;
        set.startColor = obj.GetComponent<MeshRenderer>().sharedMaterial.color;
        // Particles take the hit object's mesh, so the object needs both a MeshRenderer and a
        // MeshFilter.
        effect.transform.GetComponentInChildren<ParticleSystemRenderer>().mesh = obj.GetComponent<MeshFilter>().mesh;
    }
    public void CoinParticle(Vector3 angle, Vector3 pos)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load("particles/prefabs/fx_coin")) as GameObject;
        effect.transform.position = pos;
        effect.transform.Translate(Vector3.up * 1f);
        effect.transform.eulerAngles = angle;
        // The ribbon uses the original position, not the raised one.
        RibbonParticle(angle, pos);
    }

    public void SkillParticle(GameObject obj,CallBack.Action action)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load("particles/prefabs/fx_skill")) as GameObject;
        effect.transform.position = obj.transform.position;
        // Parented so the effect follows the object; the later Translate is therefore relative to
        // it.
        effect.transform.parent = obj.transform;
        effect.transform.Translate(Vector3.up * 0.02f);
        // The callback is handed to the prefab's ParticleAutoDestruction component.
        effect.GetComponent<ParticleAutoDestruction>().OnCompleted(action);
    }
    public void RibbonParticle(Vector3 angle, Vector3 pos)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load("particles/prefabs/fx_tongguancaitiao")) as GameObject;
        effect.transform.position = pos;
        effect.transform.eulerAngles = angle;
    }
}
