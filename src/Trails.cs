/*
 * Keeps the tyre tracks the wheels lay (on the scene object "TrailsManager"). Each AddTrail records
 * one Trail segment: where the wheel touched, the ground's normal, the track's strength, and the
 * track's left and right edges, half the width to each side across the direction of travel. A
 * segment links to the one before it in the same track by lastIndex (-1 starts a new track), and
 * its own index is returned for the next one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trails : MonoBehaviour
{
    List<Trail> trails = new List<Trail>();

    public int AddTrail(Vector3 pos, Vector3 normal, float intensity, int lastIndex, float width)
    {
        // The first segment of a track has no direction yet, so its edges meet at its point.
        Vector3 direction = Vector3.zero;
        if (lastIndex >= 0)
        {
            direction = (pos - trails[lastIndex].Position).normalized;
        }

        Vector3 side = Vector3.Cross(normal, direction).normalized * (width / 2);
        Vector4 tangent = new Vector4(direction.x, direction.y, direction.z, 1);

        trails.Add(new Trail(pos, normal, tangent, pos - side, pos + side, intensity, lastIndex));
        return trails.Count - 1;
    }
}
