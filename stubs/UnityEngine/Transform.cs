// Stand-in for the Unity engine (UnityEngine): Transform — hierarchy (parent, children, sibling order, Find),
// local and world position / Euler rotation / scale. World = parent's matrix * local translate-rotate-scale, the
// rotation applied about Z, then X, then Y as in Unity; world eulerAngles is the sum of the local ones along the chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 pos, euler, scale = Vector3.one;

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 wp = position, we = WorldEuler(), ws = lossyScale;
            bool before = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            if (p != null) { p.children.Add(this); go.SetScene(p.go.sceneData); }
            if (worldPositionStays)
            {
                localPosition = p == null ? wp : p.InverseTransformPoint(wp);
                euler = p == null ? we : we - p.WorldEuler();
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool after = go.activeInHierarchy;
            if (!Engine.building && before != after) { if (after) Engine.Activate(go); else Engine.Deactivate(go); }
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetSiblingIndex(int index)
        {
            // In this stub a root transform stays where it is, unlike Unity, which reorders the
            // scene's root objects.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>A direct child by name (inactive ones too), or a path "a/b" of children.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.children) if (c.go.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // ---- local values ----
        public Vector3 localPosition { get => pos; set => pos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles { get => Norm(euler); set => euler = value; }

        // ---- world values ----
        public Vector3 position
        {
            get => World().Apply(Vector3.zero);
            set => pos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        /// <summary>
        /// In this stub the world Euler angles are the sum of the local ones down the chain, unlike
        /// Unity, which composes rotations. The two agree only when every rotation in the chain
        /// turns about one and the same axis.
        /// </summary>
        internal Vector3 WorldEuler() => parentT == null ? euler : parentT.WorldEuler() + euler;
        public Vector3 eulerAngles
        {
            get => Norm(WorldEuler());
            set => euler = parentT == null ? value : value - parentT.WorldEuler();
        }
        public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);

        public Vector3 TransformPoint(Vector3 p) => World().Apply(p);
        public Vector3 InverseTransformPoint(Vector3 p) => World().Inverse().Apply(p);

        static Vector3 Norm(Vector3 e) => new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));

        // ---- matrices ----
        internal Mat World()
        {
            var m = Mat.Translate(pos) * Rot(euler) * Mat.Scale(scale);
            return parentT == null ? m : parentT.World() * m;
        }

        /// <summary>Rotation matrix Ry * Rx * Rz (Z applied first).</summary>
        internal static Mat Rot(Vector3 e)
        {
            float cx = Mathf.Cos(e.x * Mathf.Deg2Rad), sx = Mathf.Sin(e.x * Mathf.Deg2Rad);
            float cy = Mathf.Cos(e.y * Mathf.Deg2Rad), sy = Mathf.Sin(e.y * Mathf.Deg2Rad);
            float cz = Mathf.Cos(e.z * Mathf.Deg2Rad), sz = Mathf.Sin(e.z * Mathf.Deg2Rad);
            var rz = new Mat(cz, -sz, 0, sz, cz, 0, 0, 0, 1);
            var rx = new Mat(1, 0, 0, 0, cx, -sx, 0, sx, cx);
            var ry = new Mat(cy, 0, sy, 0, 1, 0, -sy, 0, cy);
            return ry * rx * rz;
        }

        /// <summary>Affine 3x4 matrix: 3x3 part a, translation t.</summary>
        internal struct Mat
        {
            public float a00, a01, a02, a10, a11, a12, a20, a21, a22, tx, ty, tz;
            public Mat(float a00, float a01, float a02, float a10, float a11, float a12, float a20, float a21, float a22)
            {
                this.a00 = a00; this.a01 = a01; this.a02 = a02; this.a10 = a10; this.a11 = a11; this.a12 = a12;
                this.a20 = a20; this.a21 = a21; this.a22 = a22; tx = ty = tz = 0;
            }
            public static Mat Translate(Vector3 v) { var m = new Mat(1, 0, 0, 0, 1, 0, 0, 0, 1); m.tx = v.x; m.ty = v.y; m.tz = v.z; return m; }
            public static Mat Scale(Vector3 s) => new Mat(s.x, 0, 0, 0, s.y, 0, 0, 0, s.z);
            public Vector3 Apply(Vector3 p) => new Vector3(
                a00 * p.x + a01 * p.y + a02 * p.z + tx,
                a10 * p.x + a11 * p.y + a12 * p.z + ty,
                a20 * p.x + a21 * p.y + a22 * p.z + tz);
            public static Mat operator *(Mat m, Mat n)
            {
                var r = new Mat(
                    m.a00 * n.a00 + m.a01 * n.a10 + m.a02 * n.a20, m.a00 * n.a01 + m.a01 * n.a11 + m.a02 * n.a21, m.a00 * n.a02 + m.a01 * n.a12 + m.a02 * n.a22,
                    m.a10 * n.a00 + m.a11 * n.a10 + m.a12 * n.a20, m.a10 * n.a01 + m.a11 * n.a11 + m.a12 * n.a21, m.a10 * n.a02 + m.a11 * n.a12 + m.a12 * n.a22,
                    m.a20 * n.a00 + m.a21 * n.a10 + m.a22 * n.a20, m.a20 * n.a01 + m.a21 * n.a11 + m.a22 * n.a21, m.a20 * n.a02 + m.a21 * n.a12 + m.a22 * n.a22);
                var t = m.Apply(new Vector3(n.tx, n.ty, n.tz));
                r.tx = t.x; r.ty = t.y; r.tz = t.z;
                return r;
            }
            public Mat Inverse()
            {
                float c00 = a11 * a22 - a12 * a21, c01 = a02 * a21 - a01 * a22, c02 = a01 * a12 - a02 * a11;
                float det = a00 * c00 + a10 * c01 + a20 * c02;
                float d = det == 0 ? 0 : 1 / det;
                var r = new Mat(
                    c00 * d, c01 * d, c02 * d,
                    (a12 * a20 - a10 * a22) * d, (a00 * a22 - a02 * a20) * d, (a02 * a10 - a00 * a12) * d,
                    (a10 * a21 - a11 * a20) * d, (a01 * a20 - a00 * a21) * d, (a00 * a11 - a01 * a10) * d);
                var t = r.Apply(new Vector3(-tx, -ty, -tz));
                r.tx = t.x; r.ty = t.y; r.tz = t.z;
                return r;
            }
        }
    }
}
