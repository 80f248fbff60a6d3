// What Unity's scene and prefab files hold for this game: the scene objects and their wiring, and the
// prefabs the code loads. Meshes and materials are blank placeholders for the art.
using UnityEngine;
using UnityEngine.UI;

static class Scene
{
    /// <summary>
    /// Unit and bullet shapes sit on layer 8, so a layer mask with bit 8 set (1 &lt;&lt; 8 = 256)
    /// selects them in Physics.SphereCast; obstacle pieces go back to layer 0 to stay out of it.
    /// </summary>
    const int ShapeLayer = 8;

    static readonly string[] unitNames = { "Triangle", "TriangleRing", "Pentagon", "PentagonRing", "Well", "Toast",
        "Heterotypic", "Sector", "Moon", "EllipseRing", "Ellipse", "Rectangle", "RectangleRing" };

    /// <summary>
    /// Makes a named object under parent, or at the root when parent is null, and returns the new
    /// component.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// A blank mesh with a renderer and a sphere collider of the given radius, on the shape layer.
    /// </summary>
    static GameObject Shape(string name, float radius)
    {
        GameObject obj = Add<MeshFilter>(name).gameObject;
        obj.GetComponent<MeshFilter>().mesh = new Mesh();
        obj.AddComponent<MeshRenderer>();
        obj.AddComponent<SphereCollider>().radius = radius;
        obj.layer = ShapeLayer;
        return obj;
    }

    /// <summary>
    /// A particle object that stays alive for duration seconds and then removes itself through
    /// ParticleAutoDestruction.
    /// </summary>
    static GameObject Particle(string path, float duration)
    {
        ParticleSystem particle = Add<ParticleSystem>(path);
        ParticleSystem.MainModule main = particle.main;
        main.duration = duration;
        particle.gameObject.AddComponent<ParticleSystemRenderer>();
        particle.gameObject.AddComponent<ParticleAutoDestruction>();
        return particle.gameObject;
    }

    static void Prefabs()
    {
        foreach (string name in unitNames)
        {
            // The 0.25 collider radius makes each unit 0.5 tall, which is the spacing
            // Building.Born stacks units at.
            Engine.Register("prefabs/" + name, Shape(name, 0.25f).AddComponent<Coin>().gameObject);
        }
        for (int i = 1; i <= 3; i++)
        {
            Engine.Register("prefabs/pao" + i, Add<MeshRenderer>("pao" + i).gameObject);
            GameObject bullet = Shape("bullet" + i, 0.2f);
            // The Rigidbody makes Physics.Step check this bullet for contacts; colliders with no
            // body on themselves or a parent start no checks.
            bullet.AddComponent<Rigidbody>();
            bullet.AddComponent<Bullet>();
            Engine.Register("prefabs/bullet" + i, bullet);
        }
        for (int i = 1; i <= 2; i++)
        {
            // Each obstacle is an empty parent with one trigger piece tagged "obstacle", so
            // contacts with it send OnTriggerEnter instead of collision messages.
            GameObject obstacle = new GameObject("obstacle" + i);
            GameObject piece = Shape("piece", 0.5f);
            piece.transform.parent = obstacle.transform;
            piece.tag = "obstacle";
            piece.layer = 0;
            piece.GetComponent<SphereCollider>().isTrigger = true;
            Engine.Register("prefabs/obstacle" + i, obstacle);
        }
        GameObject plate = Add<Text>("plate").gameObject;
        // Track.UpdateUnitCount finds this Text with GetComponentInChildren, which also searches
        // the object itself.
        plate.tag = "platform";
        Engine.Register("prefabs/plate", plate);
        Engine.Register("prefabs/arrow", Add<MeshRenderer>("arrow").gameObject);
        GameObject coinEffect = Add<Rigidbody>("coinEffect").gameObject;
        coinEffect.AddComponent<LiveTime>();
        Engine.Register("prefabs/coinEffect", coinEffect);
        Engine.Register("particles/prefabs/lingxing", Particle("lingxing", 0.5f));
        Engine.Register("particles/prefabs/fx_skill", Particle("fx_skill", 3));
    }

    // A new scene with its save in saveDir; Unity starts it on the first frame.
    public static GameControl Build(string saveDir)
    {
        Engine.Reset();
        Application.persistentDataPath = saveDir;
        // UIManager is one static instance that outlives a scene, so panels left from an earlier
        // build are dropped here.
        UIManager.Instance.panels.Clear();
        Prefabs();

        GameUI ui = Add<GameUI>("GameUI");
        ui.levelText = Add<Text>("level", ui.transform);
        ui.scoreText = Add<Text>("score", ui.transform);
        ui.startButton = new GameObject("start");
        ui.skillUI = Add<SkillUI>("skill", ui.transform).gameObject;
        ui.holdTip = new GameObject("hold to fire");

        Pao pao = Add<Pao>("Pao");
        // The camera starts at (0, 12, -2) above the cannon, and Pao.MoveCamera later moves it to
        // (0, 3, -6).
        pao.cameraTrans = new GameObject("Main Camera").transform;
        pao.cameraTrans.parent = pao.transform;
        pao.cameraTrans.localPosition = new Vector3(0, 12, -2);
        Add<Track>("Track");
        Building building = Add<Building>("building");
        building.circle3D = Add<Circle3D>("circle3D", building.transform).gameObject;

        // The name matters because SkillUI finds this object with GameObject.Find("GameControl").
        GameControl control = Add<GameControl>("GameControl");
        // SuperMode shares this object because it fetches GameControl with GetComponent, and State
        // reads SuperMode the same way.
        control.gameObject.AddComponent<SuperMode>();
        control.waterOject = Add<MeshRenderer>("water").gameObject;
        control.gameUIObj = ui.gameObject;
        control.coinText = Add<Text>("coin", ui.transform);
        return control;
    }
}
