// Small replacements for the Unity Standard Assets that src/ uses: CrossPlatformInputManager,
// RigidbodyFirstPersonController, BlurOptimized, AutoMoveAndRotate and Water. Written from the
// calls in src/; they do the plain work those calls rely on.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Reads a registered virtual axis first, else the engine's Input.</summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public string name { get; private set; }
            public float GetValue { get; private set; }

            public VirtualAxis(string name) { this.name = name; }

            public void Update(float value) { GetValue = value; }

            public void Remove() { axes.Remove(name); }
        }

        public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }

        public static bool AxisExists(string name) { return axes.ContainsKey(name); }

        public static float GetAxis(string name)
        {
            VirtualAxis a;
            return axes.TryGetValue(name, out a) ? a.GetValue : Input.GetAxis(name);
        }

        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    using UnityStandardAssets.CrossPlatformInput;

    /// <summary>
    /// Walks its object with the Horizontal/Vertical axes, turns it with Mouse X and its camera with
    /// Mouse Y, jumps on Jump and falls back to the ground below; in_boat stops walking and falling.
    /// </summary>
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        public Camera cam;
        public float forwardSpeed = 8f;
        public float jumpForce = 30f;
        public float lookSpeed = 2f;
        public bool in_boat;
        public bool inWater;
        public float height = 1f;

        float jumpScale = 1f, runBoost, vy;
        Vector3 velocity;

        public Vector3 Velocity { get { return velocity; } }

        public void SetJumpForce(float scale) { jumpScale = scale; }

        /// <summary>A speed-up that fades out over three seconds.</summary>
        public void SetRun(float amount) { runBoost = amount; }

        public void ChangeStepSound(bool isInWater) { inWater = isInWater; }

        void Update()
        {
            Vector3 before = transform.position;
            transform.Rotate(0f, CrossPlatformInputManager.GetAxis("Mouse X") * lookSpeed, 0f);
            if (cam != null) cam.transform.Rotate(-CrossPlatformInputManager.GetAxis("Mouse Y") * lookSpeed, 0f, 0f);
            runBoost = Mathf.Max(0f, runBoost - Time.deltaTime / 3f);
            if (!in_boat)
            {
                Vector3 f = transform.forward, r = transform.right;
                f.y = 0; r.y = 0;
                Vector3 move = f.normalized * CrossPlatformInputManager.GetAxis("Vertical") + r.normalized * CrossPlatformInputManager.GetAxis("Horizontal");
                transform.position += move * forwardSpeed * (1f + runBoost) * Time.deltaTime;
                RaycastHit hit;
                bool grounded = Physics.Raycast(transform.position, Vector3.down, out hit, height + 0.05f + Mathf.Max(0f, -vy * Time.deltaTime));
                if (grounded && vy <= 0f)
                {
                    vy = 0f;
                    transform.position = new Vector3(transform.position.x, hit.point.y + height, transform.position.z);
                    if (CrossPlatformInputManager.GetButtonDown("Jump")) vy = jumpForce * jumpScale * 0.2f;
                }
                else vy -= 9.81f * Time.deltaTime;
                transform.position += Vector3.up * vy * Time.deltaTime;
            }
            velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Draws nothing; keeps the blur size that the game sets.</summary>
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3f;
    }
}

namespace UnityStandardAssets.Utility
{
    /// <summary>Moves and turns its object each frame while enabled.</summary>
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;
        public Vector3 rotateDegreesPerSecond;

        void Update()
        {
            transform.position += moveUnitsPerSecond * Time.deltaTime;
            transform.Rotate(rotateDegreesPerSecond.x * Time.deltaTime, rotateDegreesPerSecond.y * Time.deltaTime, rotateDegreesPerSecond.z * Time.deltaTime);
        }
    }
}

namespace UnityStandardAssets.Water
{
    public class Water : MonoBehaviour
    {
        public enum WaterMode { Simple, Reflective, Refractive }

        public WaterMode waterMode = WaterMode.Refractive;
    }
}
