/*
 * A skin: its id and its bullet and cannon prefab paths.
 */
using System;

[Serializable]
public class SkinItem
{
    public string id;
    public string bulletPath;
    public string paoPath;
}
