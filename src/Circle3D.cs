/*
 * Builds a flat ring sector in the XZ plane that serves as a power gauge. Each frame that shooting
 * is allowed, its sweep angle moves by speed, is clamped to 0 to 360 degrees, and the mesh is
 * rebuilt. AddPower sets speed to +3 or -3 degrees per frame. Once the angle reaches 360, AddPower
 * stops it until GameStop sets it back to zero. SkillFull pushes the angle past 360 and freezes
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class Circle3D : MonoBehaviour
{
    public float Radius = 6f;
    public float innerRadius = 3f;
    public float angleDegree = 0f;
    public int Segments = 60;

    MeshFilter meshFilter;
    Mesh mesh;

    float speed;
    GameControl control;

    // Use this for initialization
    void Start()
    {
        control = GameObject.Find("GameControl").GetComponent<GameControl>();
        meshFilter = GetComponent<MeshFilter>();
        mesh = new Mesh();
        meshFilter.mesh = mesh;
        GetComponent<MeshRenderer>().material.color = new Color(0.6f,1f,0.8745098f,1f);
    }

    // Update is called once per frame
    void Update()
    {
        bool canShot = control.CanShot();
        if (canShot)
        {
            // Speed is in degrees per frame and is not scaled by frame time.
            angleDegree += speed;
            if (angleDegree >= 360)
            {
                // SkillFull's 361 is brought back to 360 here on the next frame that shooting is
                // allowed.
                angleDegree = 360;
            }
            if (angleDegree <= 0)
            {
                angleDegree = 0;
            }
            UpdateMesh(mesh, Radius, innerRadius, angleDegree, Segments);
        }
    }

    void UpdateMesh(Mesh mesh, float radius, float innerradius, float angledegree, int segments)
    {
        // Each of the segments + 1 steps adds one outer and one inner vertex, so 60 segments give
        // 122 vertices.
        int nbVertices = segments * 2 + 2;

        // Vertices
        Vector3[] vertices = new Vector3[nbVertices];

        float angleDegree = Mathf.Deg2Rad * angledegree;
        float curAngle = angleDegree;
        // Vertices run from the full angle down to zero. At 90 degrees with 60 segments, each step
        // is 1.5 degrees.
        float angleStep = angleDegree / segments;
        for (int i = 0; i < nbVertices; i += 2)
        {
            float cosA = Mathf.Cos(curAngle);
            float sinA = Mathf.Sin(curAngle);

            vertices[i] = new Vector3(radius * cosA, 0.0f, radius * sinA);
            vertices[i + 1] = new Vector3(innerradius * cosA, 0.0f, innerradius * sinA);

            curAngle -= angleStep;
        }
        // Triangle indices
        int nbTriangleIndices = segments * 6;

        int[] triangleIndices = new int[nbTriangleIndices];

        int curIndex = 0;
        int vertexCounter = 0;
        // Each segment forms two triangles from its outer and inner vertex and the next pair. At
        // an angle of zero, every vertex falls on one line and the triangles are degenerate.
        while (curIndex < nbTriangleIndices)
        {
            triangleIndices[curIndex] = vertexCounter;
            triangleIndices[curIndex + 1] = vertexCounter + 3;
            triangleIndices[curIndex + 2] = vertexCounter + 1;

            triangleIndices[curIndex + 3] = vertexCounter + 2;
            triangleIndices[curIndex + 4] = vertexCounter + 3;
            triangleIndices[curIndex + 5] = vertexCounter;

            curIndex += 6;
            vertexCounter += 2;
        }

        Vector2[] uv = new Vector2[nbVertices];

        for (int i = 0; i < nbVertices; i++)
        {
            // Maps the disc of the outer radius onto the 0 to 1 UV square, so inner vertices land
            // nearer the centre.
            uv[i] = new Vector2(vertices[i].x / radius / 2 + 0.5f, vertices[i].z / radius / 2 + 0.5f);
        }

        mesh.vertices = vertices;
        mesh.triangles = triangleIndices;
        mesh.uv = uv;
    }

    public float AddPower(bool isAdding)
    {
        // A full gauge sets speed to zero and ignores the request.
        if (angleDegree >= 360)
        {
            speed = 0;
            return angleDegree;
        }
        if (isAdding)
        {
            speed = 3;
        }
        else
        {
            speed = -3;
        }
        return angleDegree;
    }
    public void GameStop()
    {
        angleDegree = 0;
        UpdateMesh(mesh, Radius, innerRadius, angleDegree, Segments);
    }

    public void SkillFull()
    {
        // Being above 360 keeps AddPower's full check true until GameStop.
        angleDegree = 361;
        speed = 0;
    }
}
