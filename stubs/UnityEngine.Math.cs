// Stand-in for the Unity engine's maths, transforms and physics raycast. Quaternion maths hands
// on to System.Numerics (same left-handed conventions as the engine: +Z forward, +Y up, Euler
// angles applied Z, then X, then Y).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-6f ? this / magnitude : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        internal Num.Vector3 N => new Num.Vector3(x, y, z);
        internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        Num.Quaternion N => new Num.Quaternion(x, y, z, w);
        static Quaternion From(Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        public static Quaternion AngleAxis(float angle, Vector3 axis) => From(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis.N), angle * Mathf.Deg2Rad));
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion Inverse(Quaternion q) => From(Num.Quaternion.Inverse(q.N));
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(-MathF.Asin(Math.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg, MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }
        public static float Angle(Quaternion a, Quaternion b) => MathF.Acos(Math.Min(Math.Abs(Num.Quaternion.Dot(a.N, b.N)), 1f)) * 2f * Mathf.Rad2Deg;
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(Num.Quaternion.Concatenate(b.N, a.N));
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.N, q.N));

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                return new Vector3(Wrap(-MathF.Asin(Math.Clamp(f.y, -1f, 1f))), Wrap(MathF.Atan2(f.x, f.z)), Wrap(MathF.Atan2(r.y, u.y)));
            }
        }
        /// <summary>
        /// Rounds to three decimal places before wrapping, so 359.9996 comes out as 0; Unity
        /// returns the unrounded angle.
        /// </summary>
        static float Wrap(float radians) { float d = (float)Math.Round(radians * Mathf.Rad2Deg, 3) % 360f; return d < 0 ? d + 360f : d; }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float DeltaAngle(float a, float b) => ((b - a) % 360f + 540f) % 360f - 180f;
        public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color blue => new Color(0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>Keeps the local values; activation follows the new parent.</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position, rotation and scale and
            // changes the local values; this one keeps the local values, so the world pose moves
            // with the new parent.
            bool was = gameObject.activeInHierarchy;
            Reparent(newParent);
            if (was != gameObject.activeInHierarchy) Engine.Propagate(gameObject, !was);
        }

        internal void Reparent(Transform newParent)
        {
            m_Parent?.children.Remove(this);
            m_Parent = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            set
            {
                if (m_Parent == null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), s = m_Parent.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Physics
    {
        /// <summary>Each enabled collider on an active object is a sphere at its position, radius
        /// half its largest lossyScale component; the nearest hit wins.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var go in Engine.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.components.OfType<Collider>().Where(c => c.enabled))
                {
                    Vector3 s = go.transform.lossyScale, oc = ray.origin - go.transform.position;
                    // Unity tests the collider's own shape, mesh included; here every collider is
                    // this sphere, so a scale of (2, 4, 1) gives radius 2.
                    float r = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) / 2f;
                    float b = Vector3.Dot(oc, ray.direction), disc = b * b - (Vector3.Dot(oc, oc) - r * r);
                    if (disc < 0) continue;
                    float t = -b - MathF.Sqrt(disc);
                    // When the origin is inside the sphere the near root is negative and the far
                    // one is taken, so the ray hits from inside; Unity's Raycast does not detect
                    // colliders the ray starts inside.
                    if (t < 0) t = -b + MathF.Sqrt(disc);
                    if (t < 0 || t > maxDistance || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
                }
            }
            return best < float.MaxValue;
        }
    }
}
