// Stand-in for the Anti-Cheat Toolkit (CodeStage): SpeedHackDetector, which reports a sped-up clock.
// Written from the game's calls; not the vendor's code.
using System;
using System.Diagnostics;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    /// <summary>
    /// Compares two real clocks, the monotonic Stopwatch and the wall clock (DateTime.UtcNow),
    /// never game time. A speed hack that hooks one of them makes them run apart. The check runs
    /// in Update of a component on its own GameObject, so the callback comes on the game's thread.
    /// About once a second of Stopwatch time it compares how far each clock moved; when they part
    /// by more than a quarter of the interval for three checks in a row (so a single jump of the
    /// wall clock, e.g. a time sync, does not count), it calls back once and stops.
    /// </summary>
    public class SpeedHackDetector : MonoBehaviour
    {
        private const double Interval = 1.0;
        private const double Tolerance = 0.25;
        private const int ChecksInARow = 3;

        private Action callback;
        private Stopwatch monotonic;
        private DateTime lastWall;
        private double lastMonotonic;
        private int suspicious;

        /// <summary>
        /// Starts watching the clocks and calls back once on the game's thread when they part.
        /// Each call makes its own detector object, which lives in the scene active at the call.
        /// </summary>
        public static void StartDetection(Action callback)
        {
            GameObject holder = new GameObject("Anti-Cheat Toolkit SpeedHackDetector");
            SpeedHackDetector detector = holder.AddComponent<SpeedHackDetector>();
            detector.callback = callback;
            detector.monotonic = Stopwatch.StartNew();
            detector.lastWall = DateTime.UtcNow;
            detector.lastMonotonic = 0;
        }

        private void Update()
        {
            if (callback == null || monotonic == null)
            {
                return;
            }
            double now = monotonic.Elapsed.TotalSeconds;
            double monotonicStep = now - lastMonotonic;
            if (monotonicStep < Interval)
            {
                return;
            }
            DateTime wall = DateTime.UtcNow;
            double wallStep = (wall - lastWall).TotalSeconds;
            lastMonotonic = now;
            lastWall = wall;

            if (Math.Abs(wallStep - monotonicStep) > Tolerance * monotonicStep)
            {
                suspicious++;
            }
            else
            {
                suspicious = 0;
            }
            if (suspicious >= ChecksInARow)
            {
                Action report = callback;
                callback = null;
                report();
            }
        }
    }
}
