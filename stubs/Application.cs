// Stand-in for the engine's Application, Screen, Time and Debug: the data folder is the build output, the system
// language comes from the process's UI culture, game time is kept by EngineLoop, logs go to standard error.
using System.Globalization;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        const string Languages = "af Afrikaans ar Arabic eu Basque be Belarusian bg Bulgarian ca Catalan cs Czech da Danish "
            + "nl Dutch en English et Estonian fo Faroese fi Finnish fr French de German el Greek he Hebrew hu Hungarian "
            + "is Icelandic id Indonesian it Italian ja Japanese ko Korean lv Latvian lt Lithuanian nb Norwegian "
            + "nn Norwegian no Norwegian pl Polish pt Portuguese ro Romanian ru Russian sr SerboCroatian hr SerboCroatian "
            + "bs SerboCroatian sk Slovak sl Slovenian es Spanish sv Swedish th Thai tr Turkish uk Ukrainian vi Vietnamese";

        /// <summary>
        /// Unity gives the Assets folder in the editor or the player's data folder, not the folder
        /// the program runs from.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                string code = c.TwoLetterISOLanguageName;
                if (code == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string[] words = Languages.Split(' ');
                for (int i = 0; i < words.Length; i += 2)
                    if (words[i] == code) return Enum.Parse<SystemLanguage>(words[i + 1]);
                return SystemLanguage.Unknown;
            }
        }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// The Warning: and Error: prefixes are added by this stub; Unity keeps the message text as
        /// given and marks its level in the console.
        /// </summary>
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
