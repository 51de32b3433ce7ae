// Stand-in for the Unity engine (UnityEngine): coroutine handles and what a coroutine can wait on. Draws and plays nothing.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool atEnd;       // waits for the end of frame `frame`
        internal int frame;        // resumes no earlier than this frame
        internal double until;     // nor before this game time
        internal AsyncOperation op; // nor before this is done
    }

    /// <summary>A scene load: progress reaches 0.9 and waits there while allowSceneActivation is
    /// false, then the scene loads at the end of a frame and isDone turns true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
