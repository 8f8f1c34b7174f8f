// Stand-in for the Shapes renderer's Polyline: keeps its points (position and thickness) in the
// line's local space; nothing is drawn, meshOutOfDate only records that a redraw is due.
using System.Collections.Generic;
using UnityEngine;

namespace Shapes
{
    public struct PolylinePoint
    {
        public Vector3 point;
        public float thickness;
    }

    public class Polyline : MonoBehaviour
    {
        public List<PolylinePoint> points = new List<PolylinePoint>();
        public bool meshOutOfDate;
        public int Count => points.Count;

        public void AddPoint(Vector3 position)
        {
            points.Add(new PolylinePoint { point = position, thickness = 1f });
            meshOutOfDate = true;
        }

        public void SetPointPosition(int index, Vector3 position)
        {
            points[index] = new PolylinePoint { point = position, thickness = points[index].thickness };
            meshOutOfDate = true;
        }

        public void SetPointThickness(int index, float thickness)
        {
            points[index] = new PolylinePoint { point = points[index].point, thickness = thickness };
            meshOutOfDate = true;
        }
    }
}
