// Android stand-in for Android.OS (Looper, Handler, Bundle) and Java.Lang (Object, Runnable).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Looper
    {
        readonly Queue<Action> queue = new Queue<Action>();
        int operations;

        public static Looper MainLooper => Device.Current.Looper;

        internal void Post(Action action)
        {
            lock (queue) { queue.Enqueue(action); Monitor.PulseAll(queue); }
        }

        internal void Operation(int change)
        {
            lock (queue) { operations += change; Monitor.PulseAll(queue); }
        }

        /// <summary>Runs posted work until nothing is queued and no async operation is running.</summary>
        internal void RunUntilIdle(Action<Exception> crash)
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        if (operations <= 0) return;
                        var left = deadline - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero) throw new TimeoutException("the main looper did not come to rest");
                        Monitor.Wait(queue, left);
                    }
                    action = queue.Dequeue();
                }
                try { action(); }
                catch (Exception e) { crash(e); }
            }
        }
    }

    public class Handler
    {
        readonly Looper looper;
        public Handler(Looper looper) { this.looper = looper; }
        /// <summary>
        /// Always returns true, where Android gives false when the looper is quitting.
        /// </summary>
        public bool Post(Java.Lang.IRunnable runnable) { looper.Post(runnable.Run); return true; }
    }

    public class Bundle
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        /// <summary>
        /// Stores strings only and has no getter, so saved state cannot be read back.
        /// </summary>
        public void PutString(string key, string value) => values[key] = value;
    }
}

namespace Java.Lang
{
    public class Object { }

    public interface IRunnable { void Run(); }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() => action();
    }
}
