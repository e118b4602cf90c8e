// Stand-in for ScreenshotManager, the share kit's holder of the last screenshot, as
// src/TestShare.cs uses it: only its static _bytes, which stays null until someone sets it
// (nothing in this project takes screenshots).
public static class ScreenshotManager
{
    public static byte[] _bytes;
}
