/*
 * Moves one projectile forward and settles what its collisions mean. Shot sends it 15 units along
 * its facing, and it recycles itself on arrival. Hitting anything not tagged obstacle, platform or
 * coin plays a sound and recycles it. An obstacle trigger either absorbs the hit through super
 * mode or ends the game: it stops play, shakes, flies the bullet back to the cannon along a Bezier
 * arc, then explodes, clears all bullets and calls GameOver.
 */
using DG.Tweening;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public bool canAcceptCall = true;


    int perfectCounter = 0;
    GameControl control;
    // Use this for initialization
    void Start()
    {
        // The controller is found by scene object name when the bullet starts.
        control = GameObject.Find("GameControl").GetComponent<GameControl>();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "obstacle")
        {
        }
        else if (other.collider.tag == "platform")
        {

        }
        else if (other.collider.tag == "coin")
        {
            SharedInstance<CustomSoundManager>.Instance.playAudio(2);
        }
        else
        {
            // The perfect counter from Shot is passed on to the sound.
            SharedInstance<CustomSoundManager>.Instance.playAudio(0, perfectCounter);
            Recycle();
        }
    }

    private void OnCollisionExit(Collision other)
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "obstacle")
        {
            // Disabled first so this bullet cannot trigger again.
            GetComponent<Collider>().enabled = false;

            bool isSuper = control.CheckSuperMode();
            // CheckSuperMode also ends super time, so only one obstacle hit is absorbed per super
            // mode.
            if (isSuper)
            {
                other.transform.parent.gameObject.SetActive(false);
                Hit();
                return;
            }
            if (control.GetGameState() == (int)GameStateEnum.END)
            {
                return;
            }
            // Ensures the game-over sequence runs at most once per bullet.
            if (!canAcceptCall)
            {
                return;
            }
            canAcceptCall = false;
            SharedInstance<CustomSoundManager>.Instance.playAudio(1);
            Handheld.Vibrate();
            control.GameStop();
            control.Shake();
            Hit();
            Vector3 target = control.GetPaoPosition();
            float tx = this.transform.position.x + target.x;
            float ty = this.transform.position.y + target.y;
            float tz = this.transform.position.z + target.z;
            // Control point is the midpoint raised 6 units. With the bullet at y 0 and the cannon
            // at y 2, it sits at y 7.
            Vector3 controlPoint = new Vector3(tx / 2, ty / 2 + 6, tz / 2);
            Vector3[] paths = Utils.GetBeizerList(this.transform.position, controlPoint, target, 20);
            // Kills the forward Shot tween without completing it, so its Recycle callback does not
            // run during the arc.
            this.transform.DOKill(false);

            Sequence mySequence = DOTween.Sequence();
            for (int i = 0; i < paths.Length; i++)
            {
                // Each Bezier point is reached in a 0.02 s step.
                mySequence.Append(this.transform.DOMove(paths[i], 0.02f, false));
            }
            mySequence.AppendCallback(() =>
            {
                Color c = this.GetComponent<Renderer>().material.color;
                GameObject.Find("Pao").GetComponent<Pao>().Explosion(c);
                Recycle();
                SharedInstance<BulletManager>.Instance.Clean();
                Utils.Shake(40);
                control.GameOver();
            });
        }

    }

    void Hit()
    {
        // Removing this bullet from the list first means Clean destroys only the others; the
        // current one keeps flying until its own tween recycles it.
        SharedInstance<BulletManager>.Instance.Hit(this.gameObject);
        SharedInstance<BulletManager>.Instance.Clean();
    }
    void Recycle()
    {
        SharedInstance<BulletManager>.Instance.Explosion(this.gameObject);
    }
    public void Shot(int pcounter)
    {
        perfectCounter = pcounter;
        this.transform.DOLocalMove(this.transform.localPosition + this.transform.forward * 15, 40f, false).SetSpeedBased().SetEase(Ease.Linear).OnComplete(Recycle);
    }
}
