/*
 * Runs the player's cannon. Born places and turns it for a round and builds the model of the skin
 * in use, Moving slides it between rounds, and Shot fires through BulletManager. Moving chains two
 * half-second moves through GameControl's two move points, then sets the next heading and calls
 * NextRound and ShowSkill(true). CanShot is false during that move and after Explosion hides the
 * model. OnInit must run before Born or Moving.
 */
using DG.Tweening;
using UnityEngine;

public class Pao : MonoBehaviour
{
    public Transform cameraTrans;
    internal GameObject paoGameObject;
    GameControl control;
    bool moving;

    public void OnInit(GameControl control)
    {
        this.control = control;
    }

    public void Born(Vector3 pos, int round)
    {
        this.transform.position = pos;
        this.transform.localEulerAngles = control.GetDesAngle(round);
        CreatePao();
    }

    // The cannon model of the skin in use.
    void CreatePao()
    {
        if (paoGameObject != null)
        {
            GameObject.Destroy(paoGameObject);
        }
        string path = SharedInstance<SkinManager>.Instance.GetUsedSkin().paoPath;
        paoGameObject = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        paoGameObject.transform.parent = this.transform;
        paoGameObject.transform.localPosition = Vector3.zero;
        paoGameObject.transform.localEulerAngles = Vector3.zero;
    }

    public void Moving(int round)
    {
        moving = true;
        Sequence mySequence = DOTween.Sequence();
        // The false argument turns off DOTween's snapping to whole units.
        mySequence.Append(this.transform.DOMove(control.GetMovePos(0), 0.5f, false));
        mySequence.Append(this.transform.DOMove(control.GetMovePos(1), 0.5f, false));
        mySequence.AppendCallback(() =>
        {
            // The heading changes only after both moves end, so the cannon keeps its old heading
            // while it slides.
            this.transform.localEulerAngles = control.GetDesAngle(round + 1);
            moving = false;
            control.NextRound();
            control.ShowSkill(true);
        });
    }

    public bool CanShot()
    {
        // paoGameObject is null until Born runs, so Born must come first.
        return !moving && paoGameObject.activeSelf;
    }

    public void Shot(int perfectCount)
    {
        SharedInstance<BulletManager>.Instance.Shot(this.transform, perfectCount);
    }

    // Behind and above the cannon.
    public void MoveCamera()
    {
        cameraTrans.DOLocalMove(new Vector3(0, 3, -6), 0.5f, false);
    }

    public void ShakeCamera()
    {
        Vector3 pos = cameraTrans.localPosition;
        Sequence mySequence = DOTween.Sequence();
        // A 0.2 rise and return, 0.05 seconds each way.
        mySequence.Append(cameraTrans.DOLocalMove(pos + Vector3.up * 0.2f, 0.05f, false));
        mySequence.Append(cameraTrans.DOLocalMove(pos, 0.05f, false));
    }

    public void UpateSkin(string itemid)
    {
        SharedInstance<SkinManager>.Instance.UseSkin(itemid);
        CreatePao();
    }

    public void SuperTime()
    {
        Sequence mySequence = DOTween.Sequence();
        // The model swells to 1.3 times its size and back, 0.2 seconds each way.
        mySequence.Append(paoGameObject.transform.DOScale(Vector3.one * 1.3f, 0.2f));
        mySequence.Append(paoGameObject.transform.DOScale(Vector3.one, 0.2f));
    }

    public void Explosion(Color c)
    {
        SharedInstance<EffectManager>.Instance.CubeExplosion(paoGameObject, c);
        paoGameObject.SetActive(false);
    }
}
