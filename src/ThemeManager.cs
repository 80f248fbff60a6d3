/*
 * Loads colour themes from cfg/ThemeCfg. RandomTheme picks one, each equally likely, and GetTheme
 * returns null until it has.
 */
using System.Collections.Generic;

public class ThemeManager : SharedInstance<ThemeManager>
{
    List<ThemeItem> themes;
    ThemeItem theme;

    public void LoadData()
    {
        themes = Utils.LoadCfg<ThemeList>("cfg/ThemeCfg").infoList;
    }

    public void RandomTheme()
    {
        theme = themes[Utils.RandomNum(0, themes.Count)];
    }

    public ThemeItem GetTheme()
    {
        return theme;
    }
}
