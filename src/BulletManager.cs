/*
 * Keeps a list of live bullets. Shot spawns one from the active skin's prefab. Explosion removes
 * and destroys a single bullet, while Hit only removes it, so that bullet survives a later Clean.
 * Clean stops the tweens of the rest and destroys them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BulletManager : SharedInstance<BulletManager>
{
    List<GameObject> bulletList = new List<GameObject>();
    public void Shot(Transform trans, int perfectCounter)
    {
        string path = SharedInstance<SkinManager>.Instance.GetUsedSkin().bulletPath;
        GameObject bullet = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        bullet.transform.forward = trans.forward;
        bullet.transform.localPosition = trans.localPosition;
        // Translate works in local space, so the offsets follow the cannon's facing: half a unit
        // ahead and a quarter up.
        bullet.transform.Translate(Vector3.forward * 0.5f);
        bullet.transform.Translate(Vector3.up * 0.25f);
        bullet.GetComponent<Bullet>().Shot(perfectCounter);
        bullet.GetComponent<SphereCollider>().radius = 0.2f;

        bulletList.Add(bullet);
    }

    public void Explosion(GameObject obj)
    {
        bulletList.Remove(obj);
        GameObject.Destroy(obj);
    }

    public void Hit(GameObject obj)
    {
        bulletList.Remove(obj);
    }

    public void Clean()
    {
        foreach (var item in bulletList)
        {
            item.transform.DOKill(false);
            GameObject.Destroy(item);
        }
        bulletList.Clear();
    }
}
