// Stand-in for the StuckPixel Android share plugin (StuckPixel.SPAndroidShare), as
// src/TestShare.cs calls it. There is no Android here: the permission is granted, the SDK level
// is 23, and whatever is shared is written with Debug.Log instead of opening a share sheet.
namespace StuckPixel
{
    public static class SPAndroidShare
    {
        // Runtime permissions exist from level 23 on; TestShare checks for that.
        private const int SdkLevel = 23;

        public static int GetSDKLevel()
        {
            return SdkLevel;
        }

        public static bool CheckPermissions()
        {
            return true;
        }

        // The permission is already granted, so there is nothing to ask; the request is logged.
        public static void AskPermission()
        {
            UnityEngine.Debug.Log("Share: permission asked (already granted)");
        }

        // TestShare passes both flags as true; they are logged as given.
        public static void ShareByteArray(byte[] bytes, string subject, string text, bool flag1, bool flag2)
        {
            int length = bytes == null ? 0 : bytes.Length;
            UnityEngine.Debug.Log("Share: " + length + " bytes, \"" + subject + "\", \"" + text + "\" (" + flag1 + ", " + flag2 + ")");
        }

        // There is no screen to capture here, so only what goes with the capture is logged.
        public static void ShareScreenBytes(string subject, string text, bool flag1, bool flag2)
        {
            UnityEngine.Debug.Log("Share: screen, \"" + subject + "\", \"" + text + "\" (" + flag1 + ", " + flag2 + ")");
        }
    }
}
