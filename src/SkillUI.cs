using UnityEngine;

public class SkillUI : MonoBehaviour
{
    // The skill only starts on a full power ring.
    public void OnClickSkill()
    {
        GameControl control = GameObject.Find("GameControl").GetComponent<GameControl>();
        if (control.building.circle3D.GetComponent<Circle3D>().angleDegree >= 360)
        {
            control.SuperMode();
        }
    }

    public void GameStop()
    {
        this.gameObject.SetActive(false);
    }
}
