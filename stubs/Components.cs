// Stand-in for the Unity engine API that the scripts in src/ call: renderers, 2D physics bodies
// and colliders, particle systems, the camera, the canvas and the engine's packages (tilemaps, UI,
// events, scene loading, TextMeshPro and the visual-scripting extension).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine {
    public class Sprite : Object { }

    public class Material : Object { }

    public class Renderer : Component {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer {
        public Material material;
    }

    public enum RigidbodyType2D { Dynamic, Static }

    /// <summary>
    /// Mass 1 and no collisions: each frame a Dynamic body gains gravity and its forces, then moves
    /// and turns its transform. A Static body stays still.
    /// </summary>
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 force) {
            this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
        }

        /// <summary>The force is turned by the body's z angle.</summary>
        public void AddRelativeForce(Vector2 relativeForce) {
            float angle = transform.rotation.eulerAngles.z * MathF.PI / 180;
            AddForce(new Vector2(relativeForce.x * MathF.Cos(angle) - relativeForce.y * MathF.Sin(angle),
                                 relativeForce.x * MathF.Sin(angle) + relativeForce.y * MathF.Cos(angle)));
        }

        public void AddTorque(float torque) {
            this.torque += torque;
        }

        internal void Step() {
            float dt = Time.deltaTime;
            if (bodyType == RigidbodyType2D.Static) {
                velocity = new Vector2(0, 0);
                angularVelocity = 0;
            } else {
                velocity = new Vector2(velocity.x + force.x * dt, velocity.y + (force.y - 9.81f * gravityScale) * dt);
                angularVelocity += torque * dt;
                transform.position += new Vector3(velocity.x * dt, velocity.y * dt, 0);
                transform.Rotate(0, 0, angularVelocity * dt);
            }
            force = new Vector2(0, 0);
            torque = 0;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class CapsuleCollider2D : Collider2D { }

    public class FixedJoint2D : Behaviour { }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour {
        /// <summary>The Camera on the object tagged "MainCamera".</summary>
        public static Camera main => Engine.All().FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();
    }

    public class Canvas : Behaviour {
        public Camera worldCamera;
    }
}

namespace UnityEngine.Tilemaps {
    public class Tile : ScriptableObject {
        public Matrix4x4 transform;
    }

    public class Tilemap : Component {
        readonly Dictionary<Vector3Int, Tile> tiles = new();

        /// <summary>null clears the cell.</summary>
        public void SetTile(Vector3Int position, Tile tile) {
            if (tile == null) tiles.Remove(position); else tiles[position] = tile;
        }

        public Tile GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() {
            foreach (UnityAction listener in listeners) listener();
        }
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Button : Behaviour {
        public Events.UnityEvent onClick = new();
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    /// <summary>The start registers a builder for each scene name; loading runs it at the end of the frame.</summary>
    public static class SceneManager {
        static readonly Dictionary<string, Action> builders = new();
        static string active, next;

        public static void Add(string sceneName, Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => new() { name = active };

        public static void LoadScene(string sceneName) => next = sceneName;

        /// <summary>Destroys every object of the scene and builds the next one.</summary>
        internal static void Load() {
            if (next == null) return;
            foreach (GameObject root in Engine.roots.ToList()) Engine.Remove(root);
            active = next;
            next = null;
            builders[active]();
        }
    }
}

namespace TMPro {
    public class TextMeshProUGUI : Behaviour {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_Dropdown : Behaviour {
        public int value;
    }

    public abstract class TMP_InputValidator : ScriptableObject {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
