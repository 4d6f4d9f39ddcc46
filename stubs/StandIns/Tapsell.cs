// Stand-in for the Tapsell rewarded-video SDK (namespace TapsellSDK). requestAd answers with an ad
// for the zone, or with what a test set in `answer` ("noAd", "error", "noNetwork"); showAd plays
// the ad to its end and rewards it. Callbacks come on the next frame.
using System;
using StandIns;

namespace TapsellSDK
{
    public class TapsellAd
    {
        public string adId;
        public string zoneId;
    }

    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }

    public class TapsellError
    {
        public string error;
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_UNLOCKED = 3;
        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode;
        public bool showDialog;
    }

    public static class Tapsell
    {
        static Action<TapsellAdFinishedResult> reward;
        static int ads;
        public static string answer = "ad";

        // A new run is a new app: ad ids count from 1 again.
        public static void Reset()
        {
            answer = "ad";
            ads = 0;
        }

        public static void initialize(string key)
        {
        }

        public static string getVersion()
        {
            return "stand-in";
        }

        public static void setDebugMode(bool debug)
        {
        }

        public static void setPermissionHandlerConfig(int config)
        {
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            reward = listener;
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            string now = answer;
            Engine.Post(() =>
            {
                if (now == "noAd")
                {
                    onNoAdAvailable(zoneId);
                }
                else if (now == "error")
                {
                    onError(new TapsellError { error = "Ad request failed" });
                }
                else if (now == "noNetwork")
                {
                    onNoNetwork(zoneId);
                }
                else
                {
                    onAdAvailable(new TapsellAd { adId = "ad" + ++ads, zoneId = zoneId });
                }
            });
        }

        public static void showAd(TapsellAd ad, TapsellShowOptions options)
        {
            Engine.Print("video " + ad.adId);
            Engine.Post(() => reward?.Invoke(new TapsellAdFinishedResult { adId = ad.adId, zoneId = ad.zoneId, completed = true, rewarded = true }));
        }
    }
}
