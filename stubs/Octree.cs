// A small stand-in for the third-party OctreeSearch library, written from its callers (the Octree of points that GameManager fills and Move searches). Not that library's code.
using System.Collections;
using System.Collections.Generic;

namespace OctreeSearch
{
    /// <summary>
    /// A spatial index of points, each carrying a value. The box given at construction is split in
    /// eight around its centre, depth times; the points are kept in the deepest boxes. A point
    /// outside the box is still kept (in the octant it lies towards) and still found.
    /// </summary>
    public class Octree
    {
        class Point
        {
            public float x, y, z;
            public object value;
        }

        float xMin, xMax, yMin, yMax, zMin, zMax;
        int depth;
        Octree[] children;
        List<Point> points;

        // The box of the points actually held, which the search tests against.
        bool empty = true;
        float[] heldMin = new float[3];
        float[] heldMax = new float[3];

        /// <summary>
        /// Note the order of the bounds: x max then min, y min then max, z max then min.
        /// </summary>
        public Octree(float xMax, float xMin, float yMin, float yMax, float zMax, float zMin, int depth)
        {
            this.xMin = xMin;
            this.xMax = xMax;
            this.yMin = yMin;
            this.yMax = yMax;
            this.zMin = zMin;
            this.zMax = zMax;
            this.depth = depth;
        }

        public void AddNode(float x, float y, float z, object value)
        {
            this.Hold(0, x);
            this.Hold(1, y);
            this.Hold(2, z);
            this.empty = false;

            if (this.depth <= 0)
            {
                if (this.points == null)
                    this.points = new List<Point>();
                this.points.Add(new Point { x = x, y = y, z = z, value = value });
                return;
            }

            float cx = (this.xMin + this.xMax) / 2;
            float cy = (this.yMin + this.yMax) / 2;
            float cz = (this.zMin + this.zMax) / 2;
            int i = (x >= cx ? 1 : 0) | (y >= cy ? 2 : 0) | (z >= cz ? 4 : 0);
            if (this.children == null)
                this.children = new Octree[8];
            if (this.children[i] == null)
                this.children[i] = new Octree(
                    (i & 1) != 0 ? this.xMax : cx, (i & 1) != 0 ? cx : this.xMin,
                    (i & 2) != 0 ? cy : this.yMin, (i & 2) != 0 ? this.yMax : cy,
                    (i & 4) != 0 ? this.zMax : cz, (i & 4) != 0 ? cz : this.zMin,
                    this.depth - 1);
            this.children[i].AddNode(x, y, z, value);
        }

        void Hold(int axis, float v)
        {
            if (this.empty || v < this.heldMin[axis])
                this.heldMin[axis] = v;
            if (this.empty || v > this.heldMax[axis])
                this.heldMax[axis] = v;
        }

        /// <summary>
        /// The values of the points at most radius away from (x, y, z).
        /// </summary>
        public ArrayList GetNodes(float x, float y, float z, float radius)
        {
            ArrayList found = new ArrayList();
            this.Collect(x, y, z, radius * radius, found);
            return found;
        }

        void Collect(float x, float y, float z, float sqrRadius, ArrayList found)
        {
            if (this.empty)
                return;

            // Boxes that hold nothing near enough are skipped whole.
            float dx = Outside(x, this.heldMin[0], this.heldMax[0]);
            float dy = Outside(y, this.heldMin[1], this.heldMax[1]);
            float dz = Outside(z, this.heldMin[2], this.heldMax[2]);
            if (dx * dx + dy * dy + dz * dz > sqrRadius)
                return;

            if (this.points != null)
                foreach (Point p in this.points)
                    if ((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y) + (p.z - z) * (p.z - z) <= sqrRadius)
                        found.Add(p.value);

            if (this.children != null)
                foreach (Octree child in this.children)
                    if (child != null)
                        child.Collect(x, y, z, sqrRadius, found);
        }

        static float Outside(float v, float min, float max)
        {
            if (v < min)
                return min - v;
            if (v > max)
                return v - max;
            return 0;
        }
    }
}
