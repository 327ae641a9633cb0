// Stand-in for the Unity engine: Transform, composing position, rotation and scale through its
// parents (System.Numerics does the matrices).
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform m_Parent;
        private readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private N.Quaternion m_LocalRotation = N.Quaternion.Identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal N.Matrix4x4 LocalMatrix
        {
            get
            {
                return N.Matrix4x4.CreateScale(m_LocalScale.x, m_LocalScale.y, m_LocalScale.z) *
                       N.Matrix4x4.CreateFromQuaternion(m_LocalRotation) *
                       N.Matrix4x4.CreateTranslation(m_LocalPosition.x, m_LocalPosition.y, m_LocalPosition.z);
            }
        }

        /// <summary>Local to world, for row vectors (v * M).</summary>
        internal N.Matrix4x4 WorldMatrix
        {
            get { return m_Parent == null ? LocalMatrix : LocalMatrix * m_Parent.WorldMatrix; }
        }

        private N.Quaternion WorldRotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.WorldRotation * m_LocalRotation; }
        }

        /// <summary>Setting it keeps the world position, rotation and scale, as Unity does.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                N.Matrix4x4 world = WorldMatrix;
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Add(this);
                    N.Matrix4x4.Invert(m_Parent.WorldMatrix, out N.Matrix4x4 inverse);
                    world *= inverse;
                }
                N.Matrix4x4.Decompose(world, out N.Vector3 s, out m_LocalRotation, out N.Vector3 t);
                m_LocalScale = new Vector3(s.X, s.Y, s.Z);
                m_LocalPosition = new Vector3(t.X, t.Y, t.Z);
            }
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            get { N.Matrix4x4 m = WorldMatrix; return new Vector3(m.M41, m.M42, m.M43); }
            set
            {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                N.Matrix4x4.Invert(m_Parent.WorldMatrix, out N.Matrix4x4 inverse);
                N.Vector3 local = N.Vector3.Transform(new N.Vector3(value.x, value.y, value.z), inverse);
                m_LocalPosition = new Vector3(local.X, local.Y, local.Z);
            }
        }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        /// <summary>Degrees, applied about z, then x, then y, as Unity does.</summary>
        public Vector3 localEulerAngles { set { m_LocalRotation = FromEuler(value); } }

        /// <summary>
        /// Write-only here too, unlike Unity's eulerAngles, which also has a getter.
        /// </summary>
        public Vector3 eulerAngles
        {
            set
            {
                N.Quaternion world = FromEuler(value);
                m_LocalRotation = m_Parent == null ? world : N.Quaternion.Inverse(m_Parent.WorldRotation) * world;
            }
        }

        private static N.Quaternion FromEuler(Vector3 degrees)
        {
            const float ToRadians = Mathf.PI / 180f;
            return N.Quaternion.CreateFromYawPitchRoll(degrees.y * ToRadians, degrees.x * ToRadians, degrees.z * ToRadians);
        }

        /// <summary>A world point in this transform's local space.</summary>
        internal Vector2 InverseTransformPoint(Vector2 world)
        {
            N.Matrix4x4.Invert(WorldMatrix, out N.Matrix4x4 inverse);
            N.Vector3 local = N.Vector3.Transform(new N.Vector3(world.x, world.y, 0f), inverse);
            return new Vector2(local.X, local.Y);
        }

        internal Vector3 TransformPoint(float x, float y)
        {
            N.Vector3 w = N.Vector3.Transform(new N.Vector3(x, y, 0f), WorldMatrix);
            return new Vector3(w.X, w.Y, w.Z);
        }

        internal void CopyLocal(Transform source, Transform newParent)
        {
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            m_LocalPosition = source.m_LocalPosition;
            m_LocalRotation = source.m_LocalRotation;
            m_LocalScale = source.m_LocalScale;
        }

        internal void Detach()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
        }

        internal Transform[] Children() { return m_Children.ToArray(); }

        public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
    }
}
