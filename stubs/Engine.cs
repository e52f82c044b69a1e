//This stands in for Unity's player loop: it loads the scenes that the host registers and runs their frames, sending the
//mouse events, Start and Update, and the coroutines, in game time at a fixed step
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        //What the host prints: the sounds played and the triggers set
        public static readonly List<string> marks = new List<string>();
        public static string scene;
        public static bool quit;
        internal static string loading;
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double now;
        //When the loaded scene was built
        internal static double loaded;
        private static GameObject pressed;
        private static bool wasHeld;

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        //Drops the loaded scene's objects, with their coroutines, and builds the named one; Awake runs when it is built
        public static void Load(string name)
        {
            foreach (GameObject o in objects)
            {
                Drop(o);
            }
            objects.Clear();
            coroutines.Clear();
            pressed = null;
            loaded = now;
            scene = name;
            builders[name]();
            foreach (GameObject o in objects.ToList())
            {
                Awake(o);
            }
        }

        internal static void Awake(GameObject o)
        {
            foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, "Awake");
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !quit; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            now += Time.deltaTime;
            Mouse();
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf))
            {
                Call(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToList().Where(c => c.at <= now))
            {
                coroutines.Remove(coroutine);
                Resume(coroutine.owner, coroutine.routine);
            }
            //The end of the frame
            foreach (GameObject o in destroying)
            {
                objects.Remove(o);
                Drop(o);
            }
            destroying.Clear();
            Input.scrollWheel = 0;
            Input.keyDown = null;
            if (loading != null)
            {
                Load(loading);
                loading = null;
            }
        }

        //Runs the routine on to its next yield, and again once the seconds that it yields have passed
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // Only destruction stops a routine here; Unity also stops it when its object is
            // deactivated.
            if (owner && routine.MoveNext())
            {
                coroutines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        private static void Drop(GameObject o)
        {
            o.destroyed = true;
            foreach (Component component in o.components)
            {
                component.destroyed = true;
            }
        }

        //On a press the topmost active object under the pointer that has OnMouseDown gets it, then OnMouseDrag each frame
        //while the button is held, and OnMouseUp on release
        private static void Mouse()
        {
            if (Input.mouseButton && !wasHeld && Camera.main)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The last created match wins, where Unity picks by a raycast from the camera.
                pressed = objects.LastOrDefault(o => o.activeSelf && o.GetComponent<BoxCollider2D>() is BoxCollider2D box && box.Touches(point, 0)
                    && o.components.Any(c => Method(c, "OnMouseDown") != null));
                Send(pressed, "OnMouseDown");
            }
            else if (Input.mouseButton && wasHeld)
            {
                Send(pressed, "OnMouseDrag");
            }
            else if (!Input.mouseButton && wasHeld)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
            wasHeld = Input.mouseButton;
        }

        private static void Send(GameObject o, string message)
        {
            if (o)
            {
                foreach (Component component in o.components.ToList())
                {
                    Call(component, message);
                }
            }
        }

        //The private methods are found by name, as Unity finds them
        private static MethodInfo Method(object target, string name)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        }

        private static void Call(object target, string name)
        {
            // A Start returning IEnumerator is called but its enumerator dropped, so none of its
            // body runs; Unity runs it as a coroutine.
            Method(target, name)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
