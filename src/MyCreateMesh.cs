/*
 * Builds a ring segment with thickness at runtime and gives it to both the renderer and the
 * collider. Start fetches the three components that RequireComponent adds, then calls SingleOne.
 * SingleOne fills the vertex, triangle and normal lists and packs them into one new Mesh. The
 * segment sweeps curAngle degrees in steps of 360/details degrees, lies between InnerRadius and
 * OuterRadius, and runs from y = 0 down to y = -Height.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
public class MyCreateMesh : MonoBehaviour
{
    public int details = 360;
    public float OuterRadius = 1f;
    public float InnerRadius = 0.5f;
    public float Height = 0.2f;
    public float curAngle = 45f;

    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private MeshCollider meshCollider;
    private Mesh mesh;
    private List<Vector3> vertices;
    private List<Vector3> normals;
    private List<int> triangles;

    private void Awake()
    {
    }

    void Start()
    {
        meshFilter = transform.GetComponent<MeshFilter>();
        meshRenderer = transform.GetComponent<MeshRenderer>();
        meshCollider = transform.GetComponent<MeshCollider>();
        SingleOne();
    }

    private void SingleOne()
    {
        // Each is one step in radians. With details 360 and curAngle 45, steps are 1 degree, and
        // the loop below makes about 45 slices of four corners each.
        float each = Mathf.PI * 2 / details;
        float angle = Mathf.PI * 2 * (curAngle / 360);
        vertices = new List<Vector3>();
        float start_angle = 0;
        while (start_angle < angle)
        {
            // Corners of a slice go inner top, outer top, inner bottom, outer bottom, so bit 0 of
            // an index picks the radius and bit 1 picks the height. Angle 0 lies on +z and grows
            // toward +x.
            Vector3 v0 = new Vector3(InnerRadius * Mathf.Sin(start_angle), 0, InnerRadius * Mathf.Cos(start_angle));
            Vector3 v1 = new Vector3(OuterRadius * Mathf.Sin(start_angle), 0, OuterRadius * Mathf.Cos(start_angle));
            Vector3 v2 = new Vector3(InnerRadius * Mathf.Sin(start_angle), -Height, InnerRadius * Mathf.Cos(start_angle));
            Vector3 v3 = new Vector3(OuterRadius * Mathf.Sin(start_angle), -Height, OuterRadius * Mathf.Cos(start_angle));

            vertices.Add(v0);
            vertices.Add(v1);
            vertices.Add(v2);
            vertices.Add(v3);

            start_angle += each;
        }
        triangles = new List<int>();
        normals = new List<Vector3>();
        int count = vertices.Count;
        int cur = 0;
        // Each pass joins slice i/4 to the next slice, which is why the bound stops one slice
        // short. For 45 slices, i ends at 172, so cur + 4 to cur + 7 (176 to 179) are the last
        // slice's corners.
        for (int i = 0; i < count - 4; i += 4)
        {
            //上表面
            triangles.Add(i + 0);
            triangles.Add(i + 0 + 6);
            triangles.Add(i + 2);

            triangles.Add(i + 0);
            triangles.Add(i + 0 + 4);
            triangles.Add(i + 0 + 6);

            //下表面
            triangles.Add(i + 1);
            triangles.Add(i + 3);
            triangles.Add(i + 5);

            triangles.Add(i + 3);
            triangles.Add(i + 7);
            triangles.Add(i + 5);

            //里表面
            triangles.Add(i + 1);
            triangles.Add(i + 5);
            triangles.Add(i + 0);

            triangles.Add(i + 5);
            triangles.Add(i + 4);
            triangles.Add(i + 0);

            //外表面
            triangles.Add(i + 3);
            triangles.Add(i + 2);
            triangles.Add(i + 6);

            triangles.Add(i + 6);
            triangles.Add(i + 7);
            triangles.Add(i + 3);
            cur = i;
        }
        //第一个薄片
        triangles.Add(0);
        triangles.Add(2);
        triangles.Add(cur + 2 + 4);
        triangles.Add(0);
        triangles.Add(cur + 2 + 4);
        triangles.Add(cur + 0 + 4);

        triangles.Add(1);
        triangles.Add(cur + 1 + 4);
        triangles.Add(3);
        triangles.Add(3);
        triangles.Add(cur + 1 + 4);
        triangles.Add(cur + 3 + 4);

        triangles.Add(1);
        triangles.Add(0);
        triangles.Add(cur + 1 + 4);
        triangles.Add(cur + 1 + 4);
        triangles.Add(0);
        triangles.Add(cur + 0 + 4);

        triangles.Add(3);
        triangles.Add(cur + 0 + 4 + 2);
        triangles.Add(2);
        triangles.Add(cur + 2 + 4);
        triangles.Add(3);
        triangles.Add(cur + 4 + 3);
        for (int i = 0; i < vertices.Count; i++)
        {
            // Each corner's normal points away from the two faces that meet there: from its partner
            // across the ring (i ^ 1) and from its partner above or below (i ^ 2).
            normals.Add(((vertices[i] - vertices[i ^ 1]).normalized + (vertices[i] - vertices[i ^ 2]).normalized).normalized);
        }
        // The same Mesh goes to the filter and to the collider, so collisions follow the drawn
        // shape.
        mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.normals = normals.ToArray();
        mesh.RecalculateBounds();
        meshFilter.mesh = mesh;
        meshCollider.sharedMesh = mesh;
    }

    private void Generate()
    {
    }

    private void OnDrawGizmos()
    {

    }
}
