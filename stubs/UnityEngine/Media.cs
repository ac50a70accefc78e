// A stand-in for the Unity engine: camera, sprites, animator and audio. Nothing is drawn or heard:
// what a player would see or hear is written to standard output, one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        const float aspect = 16f / 9f;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main =>
            Engine.Live.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>0 to 1 across the view, for an orthographic camera with a 16:9 view.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }

        /// <summary>Sends OnBecameInvisible to an object with a SpriteRenderer that leaves the main
        /// camera's view after being in it.</summary>
        internal static void CheckVisibility()
        {
            var cam = main;
            if (cam == null)
                return;
            foreach (var go in Engine.Live.ToArray())
            {
                var sprite = go.GetComponent<SpriteRenderer>();
                if (sprite == null || !go.Alive)
                    continue;
                Vector3 v = cam.WorldToViewportPoint(go.transform.position);
                bool inView = v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
                if (sprite.visible && !inView)
                    Engine.Send(go, "OnBecameInvisible");
                sprite.visible = inView;
            }
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        Sprite current;
        public bool flipX;
        internal bool visible;

        public Sprite sprite
        {
            get => current;
            set => current = Shown(current, value, "Sprite", value?.name);
        }
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        float level = 1;
        double playedAt = double.NegativeInfinity;

        static string Show(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        public float volume
        {
            get => level;
            set
            {
                if (value != level && isPlaying)
                    Console.WriteLine($"Volume {gameObject.name}: {Show(value)}");
                level = value;
            }
        }

        /// <summary>While the clip's length has not passed since Play, or for ever when it loops.</summary>
        public bool isPlaying => clip != null && (loop ? playedAt > double.NegativeInfinity : Engine.Now - playedAt < clip.length);

        public void Play()
        {
            if (clip == null)
                return;
            playedAt = Engine.Now;
            Console.WriteLine($"Sound {gameObject.name}: {clip.name} volume {Show(volume)} pitch {Show(pitch)}");
        }

        internal override void Wake()
        {
            if (playOnAwake)
                Play();
        }
    }
}
