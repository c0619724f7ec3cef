// Stand-in for Unity's platform services (UnityEngine): Time, Input, Screen, Application, Debug,
// Social and the Android Java bridge. The host sets input, the screen and the platform; what the
// device would do (open a URL, start an activity) is printed.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool _inFixedStep;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float frameDuration = 1f / 60f;

        /// <summary>Scaled frame time; inside FixedUpdate it is the fixed step, as in Unity.</summary>
        public static float deltaTime { get { return _inFixedStep ? fixedDeltaTime : frameDuration * timeScale; } }
        public static float unscaledDeltaTime { get { return frameDuration; } }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members count up from zero in this stub, so their numbers differ from Unity's
        /// KeyCode values (Space is 32 there), and Unity's many other keys are absent.
        /// </summary>
        None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Mouse button 0 and keys, as the host sets them for the next frame.</summary>
    public static class Input
    {
        static bool _button, _buttonDown, _buttonUp;
        static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static void SetMouse(bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed && !_button) _buttonDown = true;
            if (!pressed && _button) _buttonUp = true;
            _button = pressed;
        }

        public static void PressKey(KeyCode key) { _keysDown.Add(key); }

        /// <summary>
        /// Only button 0 is tracked here, and buttons 1 and 2 always give false; Unity reports
        /// those buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _buttonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _buttonUp; }
        public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

        internal static void EndFrame()
        {
            _buttonDown = false;
            _buttonUp = false;
            _keysDown.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { English, Korean, Japanese, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = "save";
        public static string dataPath = "data";
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogException(Exception e) { Console.WriteLine("[Exception] " + e); }
    }

    /// <summary>Forwards to the platform that Play Games activates.</summary>
    public static class Social
    {
        /// <summary>
        /// Active stays null until something sets it, so localUser and the calls below throw in
        /// this stub; Unity's Social.Active falls back to its local platform when none was set.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    /// <summary>
    /// Records the Java calls. Intent setters return the intent itself, and startActivity prints
    /// the intent: action, type, extras.
    /// </summary>
    public class AndroidJavaObject
    {
        public string _className;
        public Dictionary<string, object> _fields = new Dictionary<string, object>();
        public List<string> _calls = new List<string>();

        public object[] _args;

        public AndroidJavaObject(string className, params object[] args) { _className = className; _args = args; }

        /// <summary>The class and what the object was made from, such as a parsed Uri's address.</summary>
        public override string ToString() { return _className + "(" + string.Join(", ", _args) + ")"; }

        public T Call<T>(string method, params object[] args)
        {
            _calls.Add(method);
            if (method == "setAction") _fields["action"] = args[0];
            else if (method == "setType") _fields["type"] = args[0];
            else if (method == "putExtra") _fields["extra " + args[0]] = args[1];
            if (method == "getLaunchIntentForPackage")
            {
                AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
                intent._fields["package"] = args[0];
                intent._fields["action"] = "android.intent.action.MAIN";
                return (T)(object)intent;
            }
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(method.StartsWith("get") ? new AndroidJavaObject(method.Substring(3)) : this);
            return default(T);
        }

        public void Call(string method, params object[] args)
        {
            _calls.Add(method);
            if (method == "startActivity")
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                StringBuilder sb = new StringBuilder("[Android] startActivity");
                foreach (KeyValuePair<string, object> pair in intent._fields) sb.Append(" " + pair.Key + "=" + pair.Value);
                Console.WriteLine(sb.ToString());
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>Intent constants are Android's; currentActivity is the player's activity.</summary>
        public T GetStatic<T>(string field)
        {
            if (field == "currentActivity") return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            if (field.StartsWith("ACTION_")) return (T)(object)("android.intent.action." + field.Substring(7));
            if (field.StartsWith("EXTRA_")) return (T)(object)("android.intent.extra." + field.Substring(6));
            return default(T);
        }

        /// <summary>
        /// Gives a new object of the same class holding the arguments, whatever the Java method
        /// would return; Unity invokes the static Java method and wraps its real result.
        /// </summary>
        public T CallStatic<T>(string method, params object[] args)
        {
            _calls.Add(method);
            return (T)(object)new AndroidJavaObject(_className, args);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}
