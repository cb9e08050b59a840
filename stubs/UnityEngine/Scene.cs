// A plain stand-in for the Unity engine, which can't be had here: cameras, renderers, UI, sound and
// the event system, with only the members the scripts call. Nothing is drawn; a clip that plays
// prints its name and its object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Camera : Component {
        // The active camera tagged "MainCamera".
        public static Camera main => Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class Texture : Object { }

    public class Material : Object {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;

        internal Material Instance() {
            return new Material { name = name + " (Instance)", textures = new Dictionary<string, Texture>(textures), offsets = new Dictionary<string, Vector2>(offsets) };
        }

        public override string ToString() {
            return name + string.Concat(textures.Select(t => $" {t.Key}={t.Value}")) + string.Concat(offsets.Select(o => $" {o.Key} offset={o.Value}"));
        }
    }

    public class MeshRenderer : Component {
        public Material[] sharedMaterials = new Material[0];
        bool ownMaterials;

        // The first read gives this renderer its own copies of its materials.
        public Material[] materials {
            get {
                if (!ownMaterials) sharedMaterials = sharedMaterials.Select(m => m.Instance()).ToArray();
                ownMaterials = true;
                return sharedMaterials;
            }
        }
    }

    public class SpriteRenderer : Component { }

    public class LineRenderer : Component {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class CanvasGroup : Component {
        public float alpha = 1;
    }

    // A blank placeholder for a sound.
    public class AudioClip : Object {
        public float length;
    }

    public class AudioSource : Component {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound: {clip} plays on {gameObject.name}");
    }
}

namespace UnityEngine.EventSystems {

    public class EventSystem : MonoBehaviour {
        public static EventSystem current => FindObjectOfType<EventSystem>();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI { }

namespace UnityEngine.Audio { }
