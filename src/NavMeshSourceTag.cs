/*
 * Registers meshes and terrains in static lists while their objects are enabled, so Collect can
 * turn them into NavMesh build sources at runtime. The early execution order runs these OnEnable
 * calls before those of scripts with the default order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[DefaultExecutionOrder(-200)]
public class NavMeshSourceTag : MonoBehaviour
{
    /// <summary>
    /// Static, so every tagged object in every loaded scene shares these lists.
    /// </summary>
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();
    public static List<Terrain> m_Terrains = new List<Terrain>();

    void OnEnable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Add(m);

        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Add(t);
    }

    void OnDisable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Remove(m);

        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Remove(t);
    }

    public static void Collect(ref List<NavMeshBuildSource> sources)
    {
        // The caller's list is cleared and refilled, so one list can be reused between builds.
        sources.Clear();

        for (var i = 0; i < m_Meshes.Count; ++i)
        {
            var mf = m_Meshes[i];
            if (mf == null) continue;

            var m = mf.sharedMesh;
            if (m == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Mesh;
            s.sourceObject = m;
            // Meshes pass their full world matrix, including rotation and scale, unlike terrains
            // below.
            s.transform = mf.transform.localToWorldMatrix;
            // Every source gets area 0.
            s.area = 0;
            sources.Add(s);
        }

        for (var i = 0; i < m_Terrains.Count; ++i)
        {
            var t = m_Terrains[i];
            if (t == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Terrain;
            s.sourceObject = t.terrainData;
            // Terrain system only supports translation - so we pass translation only to back-end
            s.transform = Matrix4x4.TRS(t.transform.position, Quaternion.identity, Vector3.one);
            s.area = 0;
            sources.Add(s);
        }
    }

}
