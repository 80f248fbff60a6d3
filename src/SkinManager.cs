using System.Collections.Generic;
using UnityEngine;

public class SkinManager : SharedInstance<SkinManager>
{
    List<SkinItem> skins;
    SkinItem usedSkin;

    public void LoadData()
    {
        skins = Utils.LoadCfg<SkinList>("cfg/SkinCfg").infoList;
    }

    // The skin the player chose, the first one by default.
    SkinItem GetChosenSkin()
    {
        return FindSkin(PlayerPrefs.GetString("ChosenSkin", skins[0].id));
    }

    SkinItem FindSkin(string id)
    {
        return skins.Find(skin => skin.id == id);
    }

    public SkinItem GetUsedSkin()
    {
        return usedSkin;
    }

    public void ResetSkin()
    {
        usedSkin = GetChosenSkin();
    }

    // A random skin other than the chosen one, null when there is none.
    public SkinItem GetTrySkin()
    {
        SkinItem chosen = GetChosenSkin();
        List<SkinItem> others = skins.FindAll(skin => skin != chosen);
        if (others.Count == 0)
        {
            return null;
        }
        return others[Utils.RandomNum(0, others.Count)];
    }

    // A trial of the skin for this run.
    public void UseSkin(string id)
    {
        usedSkin = FindSkin(id);
    }
}
