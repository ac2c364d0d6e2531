// Stands in for Unity's camera, renderers, animator and UI, and for the Spine runtime, so that the
// game's scripts run here. Nothing is drawn: each keeps the values set on it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The screen is a fixed 800 by 600 pixels.
        public const float ScreenWidth = 800, ScreenHeight = 600;
        public float orthographicSize = 5;

        /// <summary>
        /// Disabled cameras are found here too. Unity's Camera.main takes only an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / ScreenWidth, p.y / ScreenHeight, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            return transform.position + new Vector3((v.x - 0.5f) * 2 * orthographicSize * ScreenWidth / ScreenHeight, (v.y - 0.5f) * 2 * orthographicSize, p.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            values[name] = value;
        }

        public void SetTrigger(string name)
        {
            // A trigger stays true until ResetTrigger in this stub. In Unity a transition that
            // uses the trigger clears it.
            values[name] = true;
        }

        public void ResetTrigger(string name)
        {
            values[name] = false;
        }

        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction listeners;

        public void AddListener(UnityAction action)
        {
            listeners += action;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public bool loop;
        public string AnimationName;
    }
}
