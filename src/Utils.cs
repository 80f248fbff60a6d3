/*
 * Static helpers shared by the managers: random integers, hex colour parsing, JSON config loading
 * from Resources, logging, material fade setup and curve points.
 */
using UnityEngine;

public class Utils
{
    public static bool isSandbox = false;

    public static void InitSDK()
    {
        // No SDK is linked to this game.
        Log("InitSDK: no SDK");
    }

    // The upper bound is excluded.
    public static int RandomNum(int min, int max)
    {
        // RandomNum(0, 3) gives 0, 1 or 2.
        return Random.Range(min, max);
    }

    // "#RRGGBB"
    public static Color TransformHexToRGB(string hex)
    {
        // Substring(1) drops the '#': "#FF8000" gives red 1, green 128/255 ≈ 0.502 and blue 0,
        // with alpha always 1.
        int rgb = System.Convert.ToInt32(hex.Substring(1), 16);
        return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1);
    }

    public static T LoadCfg<T>(string path)
    {
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(path).text);
    }

    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void ExitGame()
    {
        Application.Quit();
    }

    public static void SetMaterialRenderingMode(Material material, RenderingMode mode)
    {
        material.SetFloat("_Mode", (float)mode);
        // 3000 is Unity's Transparent queue, so faded materials draw after opaque ones.
        material.renderQueue = 3000;
    }

    public static Material ChangeMaterail(Material material)
    {
        // The copy leaves the source material's mode unchanged.
        Material fade = new Material(material);
        SetMaterialRenderingMode(fade, RenderingMode.Fade);
        return fade;
    }

    // count points of the quadratic curve, the last one at end.
    public static Vector3[] GetBeizerList(Vector3 start, Vector3 control, Vector3 end, int count)
    {
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // t runs from 1/count to 1, so start itself is left out; count 2 gives t 0.5, the
            // point 0.25 start + 0.5 control + 0.25 end, and then end.
            float t = (i + 1f) / count;
            points[i] = start * ((1 - t) * (1 - t)) + control * (2 * t * (1 - t)) + end * (t * t);
        }
        return points;
    }

    public static void Shake(int ms)
    {
        Handheld.Vibrate();
    }
}
