/*
 * One colour theme: colour strings for the water and the targets.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ThemeItem
{
    public List<string> waterColorArr;
    public List<string> targetColorArr;
}
