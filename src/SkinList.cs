/*
 * Wraps the skin list for JsonUtility's top-level object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkinList
{
    public List<SkinItem> infoList;
}
