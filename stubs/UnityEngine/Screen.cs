// Stand-in for the Unity engine: Screen (size the host may change, orientation kept) and SystemLanguage.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These are fields the host may set, unlike Unity's read-only width and height that report
        /// the real display.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }
}
