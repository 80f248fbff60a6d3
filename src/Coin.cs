/*
 * Marks a building piece that spins while its BuildingUnit is flagged to rotate and that loses hp
 * on each collision. At zero hp it adds score, lowers the building and spawns a copy of its own
 * prefab, which plays the removal stretch without a collider. Every collision shakes the device.
 */
using UnityEngine;

[RequireComponent(typeof(BuildingUnit))]
public class Coin : MonoBehaviour
{
    public int hp = 1;
    int dir = 1;
    BuildingUnit baseUnit;
    GameControl control;
    // Use this for initialization
    void Start()
    {
        control = GameObject.Find("GameControl").GetComponent<GameControl>();
        baseUnit = GetComponent<BuildingUnit>();
    }

    // Update is called once per frame
    void Update()
    {
        if (baseUnit.IsRotate())
        {
            this.transform.Rotate(Vector3.up * 0.5f * dir, Space.Self);
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        hp--;
        if (hp <= 0)
        {
            control.UpdateScore();
            GameObject.Find("building").GetComponent<Building>().Fall();

            string path = gameObject.name;
            // The object's name is used as the prefab path under prefabs/.
            GameObject ef = GameObject.Instantiate(Resources.Load("prefabs/" + path)) as GameObject;
            ef.transform.position = this.transform.position;
            ef.transform.localEulerAngles = this.transform.localEulerAngles;
            Collider c = ef.GetComponent<Collider>();
            // The copy's collider is disabled and then destroyed so the animated copy cannot
            // collide again.
            c.enabled = false;
            ef.GetComponent<BuildingUnit>().Hit(0.4f, true);
            GameObject.Destroy(ef.GetComponent<Collider>());

        }
        Utils.Shake(30);
    }

    private void OnCollisionExit(Collision other)
    {
    }

    public void Dispose()
    {
        GameObject.Destroy(this.gameObject);
    }
}
