// Stand-in for UnityEngine's Time, coroutines (Coroutine, WaitForSeconds, WaitForFixedUpdate) and
// the player loop. EngineLoop.RunFrame is the stand-in's one addition, for the example that does the
// host's part: it runs one frame of the given length, with the scene load that waits, Start, the
// coroutines, Update and the Destroys that wait. It is not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal bool fixedStep, done;
        internal int frame;
        internal Coroutine waitFor;

        internal void Step()
        {
            frame = Time.frameCount;
            if (done || !owner || !routine.MoveNext())
            {
                done = true;
                return;
            }
            object current = routine.Current;
            wait = current is WaitForSeconds w ? w.seconds : 0f;
            fixedStep = current is WaitForFixedUpdate;
            waitFor = current as Coroutine ?? (current is IEnumerator nested ? owner.StartCoroutine(nested) : null);
        }
    }

    public static class EngineLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        public static void RunFrame(float seconds)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;

            var behaviours = GameObject.all.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            // WaitForFixedUpdate coroutines resume here at most once a frame, whatever the frame's
            // length, and no FixedUpdate message is sent. Unity runs the fixed step as many times
            // as fixedDeltaTime fits into the elapsed time. Only Start and Update are sent each
            // frame here, with no LateUpdate.
            Resume(true);
            foreach (var b in behaviours)
                if (b.started && b.isActiveAndEnabled) b.Call("Update");
            Resume(false);

            foreach (var o in destroyQueue.ToArray()) Object.DestroyImmediate(o);
            destroyQueue.Clear();
            coroutines.RemoveAll(c => c.done);
        }

        static void Resume(bool fixedStep)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.frame == Time.frameCount || c.fixedStep != fixedStep) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (c.wait > 0f)
                {
                    c.wait -= Time.deltaTime;
                    if (c.wait > 1e-4f) continue;
                }
                c.Step();
            }
        }
    }
}
