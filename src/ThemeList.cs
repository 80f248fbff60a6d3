/*
 * Wraps the theme list for JsonUtility's top-level object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ThemeList
{
    public List<ThemeItem> infoList;
}
