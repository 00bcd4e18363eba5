// Stand-in for UnityEngine.Advertisements (Unity Ads, legacy API): an ad "plays" for one second of engine time and then reports its result.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>How long an ad plays, in seconds of unscaled engine time.</summary>
        const float PlayTime = 1f;

        /// <summary>The result the ads shown from now on report (Finished unless a run chooses otherwise).</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }
        public static bool isShowing { get; private set; }

        /// <summary>Nothing to reach: initialised at once.</summary>
        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
        }

        /// <summary>A fresh start of the player: an ad cut off by it is no longer playing.</summary>
        internal static void Reset()
        {
            isShowing = false;
        }

        /// <summary>Every placement has an ad ready, except while an ad is playing.</summary>
        public static bool IsReady(string placementId)
        {
            return !isShowing;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        /// <summary>The callback runs on a later frame: after the ad has played, or next frame with Failed when none is ready.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            var callback = showOptions != null ? showOptions.resultCallback : null;
            if (!IsReady(placementId))
            {
                Later(0f, () => Report(callback, ShowResult.Failed));
                return;
            }
            isShowing = true;
            Later(PlayTime, () =>
            {
                isShowing = false;
                Report(callback, nextResult);
            });
        }

        static void Report(Action<ShowResult> callback, ShowResult result)
        {
            if (callback == null) return;
            try
            {
                callback(result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Runs the action on the first frame after this one once <paramref name="seconds"/> of unscaled time have passed.</summary>
        static void Later(float seconds, Action action)
        {
            int frame = Time.frameCount;
            float due = Time.unscaledTime + seconds;
            Action tick = null;
            tick = () =>
            {
                if (Time.frameCount <= frame || Time.unscaledTime < due) return;
                EngineLoop.FrameUpdated -= tick;
                action();
            };
            EngineLoop.FrameUpdated += tick;
        }
    }
}
