/*
 * Drives one building piece. Init colours it with one of two theme colours chosen by its id.
 * Rotate sets a flag that other components read through IsRotate. Hit stretches the piece over 0.2
 * s and then destroys it. The private fade helpers switch materials to a transparent rendering
 * mode and tween their alpha.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BuildingUnit : MonoBehaviour
{
    /// <summary>
    /// Set only by Rotate; nothing in this class clears it.
    /// </summary>
    bool bRoate;

    void Update()
    {

    }
    // Use this for initialization
    void Start()
    {
    }
    public bool IsRotate()
    {
        return bRoate;
    }

    public void Rotate()
    {
        bRoate = true;
    }
    void Fade(MeshRenderer render, float a = 0, float t = 0.2f, RenderingMode mode = RenderingMode.Fade)
    {
        for (int i = 0; i < render.materials.Length; i++)
        {
            Material material = render.materials[i];
            Utils.SetMaterialRenderingMode(material, mode);
            // Places the materials just after Unity's default transparent queue of 3000.
            material.renderQueue = 3001;
            material.DOFade(a, t);
        }
    }
    void Fade(float a = 0, float t = 0.2f, RenderingMode mode = RenderingMode.Fade)
    {
        // Falls back to child renderers only when this object has no MeshRenderer of its own.
        MeshRenderer[] renders = this.GetComponents<MeshRenderer>();
        if (renders.Length <= 0)
        {
            renders = GetComponentsInChildren<MeshRenderer>();
        }
        for (int i = 0; i < renders.Length; i++)
        {
            MeshRenderer render = renders[i];
            Fade(render, a, t, mode);
        }
    }

    void ChangeMaterail()
    {
        Material oldMaterial = this.GetComponent<MeshRenderer>().material;
        Material newMaterial = Utils.ChangeMaterail(oldMaterial);
        this.GetComponent<MeshRenderer>().material = newMaterial;
        this.GetComponent<MeshRenderer>().material.DOFade(0, 0.2f);
    }
    void FadeChange(float a = 0, float t = 0.2f)
    {
        MeshRenderer[] renders = this.GetComponents<MeshRenderer>();
        // Without an own MeshRenderer the children are faded; otherwise the own material is
        // swapped through Utils.ChangeMaterail and faded out.
        if (renders.Length <= 0)
        {
            Fade(a, t);
        }
        else
        {
            ChangeMaterail();
        }
    }
    public void Hit(float a = 0.4f, bool isRemove = false)
    {
        Sequence mySequence = DOTween.Sequence();
        // A removal also stretches the height. A scale of (1,1,1) becomes (1.4,1,1.4) normally, or
        // (1.4,1.4,1.4) when removing.
        float h = isRemove ? 1.4f : 1f;
        Vector3 target = new Vector3(this.transform.localScale.x * 1.4f, this.transform.localScale.y * h, this.transform.localScale.z * 1.4f);
        mySequence.Append(this.transform.DOScale(target, 0.2f).SetEase(Ease.OutSine));
        // The object is destroyed once the 0.2 s scale tween ends.
        mySequence.AppendCallback(() =>
        {
            Dispose();
        });
    }
    public void Fall()
    {
        // Lowers the piece half a unit in world space.
        this.transform.position -= new Vector3(0, 0.5f, 0);
    }
    public void Dispose()
    {
        GameObject.Destroy(this.gameObject);
    }
    public void ChangeColor(Color c)
    {
        // Only renderers on this object are coloured, not those of its children.
        Renderer[] renders = this.GetComponents<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            foreach (var item in renders[i].materials)
            {
                item.color = c;
            }
        }
    }

    Color[] GetColors(ThemeItem item)
    {
        Color[] temp = new Color[2];
        List<string> arr = item.targetColorArr;
        temp[0] = Utils.TransformHexToRGB(arr[0]);
        temp[1] = Utils.TransformHexToRGB(arr[1]);
        return temp;
    }
    public void Init(int id)
    {
        ThemeItem item = SharedInstance<ThemeManager>.Instance.GetTheme();
        Color[] cs = GetColors(item);

        // Odd ids take the second theme colour and even ids the first. In C# a negative odd id
        // gives -1 here, so it also gets the first colour. The theme needs at least two colour
        // entries.
        if (id % 2 == 1)
        {
            ChangeColor(cs[1]);
        }
        else
        {
            ChangeColor(cs[0]);
        }
    }
}
