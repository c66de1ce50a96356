// Scene 0: the main menu with its loading screen, shop, ads, sound settings and debug console. The
// debug console comes first so it hears every log of the scene waking; the canvas comes before the
// loading screen, as the menu's scripts expect.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    internal static class MenuScene
    {
        public static void Build()
        {
            DebugConsole();
            Make.Go("AudioManager", null).Add<AudioManager>(a => a.hasRCVehicle = false);
            Canvas();
            LoadingScreen();
            Make.Go("InAPP", null).Add<InAPP>();
        }

        // DebugConsoleNative finds Toggle, Clear and Console, and writes to Console's first child.
        static void DebugConsole()
        {
            GameObject root = Make.Ui("DebugConsole", null);
            root.Add<DebugConsoleNative>();
            Make.Button("Toggle", root.transform, "Console");
            Make.Button("Clear", root.transform, "Clear");
            Image console = Make.Image("Console", root.transform);
            Make.Label("Text", console.transform);
        }

        static void Canvas()
        {
            GameObject canvas = Make.Ui("Canvas", null);
            GUIMain gui = canvas.Add<GUIMain>();
            canvas.Add<Shop>();
            canvas.Add<GoogleAds>();
            Make.Image("Background", canvas.transform);

            Transform menu = Make.Ui("pnlMainMenu", canvas.transform).transform;
            GameObject camera = Make.Go("Camera", menu).Tagged("MainCamera");
            camera.Add<Camera>();
            camera.Add<AudioListener>();

            Transform main = Make.Ui("pnlMain", menu).transform;
            Make.Button("btnPlay", main, "Play");
            Make.Button("btnSettings", main, "Settings");
            Make.Button("btnTips", main, "Tips");
            Make.Button("btnBuy", main, "Buy full game");
            Make.Button("btnRestore", main, "Restore purchases");
            CheckBox("cxbNormal", main, "Normal").onClick.AddPersistentListener(gui, "SetDifficultyMain", 0);
            CheckBox("cxbHard", main, "Hard").onClick.AddPersistentListener(gui, "SetDifficultyMain", 1);
            Make.Button("btnPrivacy", main, "Privacy Policy").onClick.AddPersistentListener(gui, "PrivacyPolicy");

            // The sliders hook themselves up (SoundEffect.Start) the first time settings open.
            Transform settings = Make.Ui("pnlSettings", menu).Off().transform;
            Make.Button("btnBack", settings, "Back");
            Make.Slider("slSoundFX", settings).gameObject.Add<SoundEffect>(s => s.type = SoundEffect.Type.soundFX);
            Make.Label("Label", settings.Find("slSoundFX"), "Sound effects");
            Make.Slider("slMusic", settings).gameObject.Add<SoundEffect>(s => s.type = SoundEffect.Type.music);
            Make.Label("Label", settings.Find("slMusic"), "Music");

            Transform tips = Make.Ui("pnlTips", menu).Off().transform;
            Make.Button("btnBack", tips, "Back");
            Make.Label("lblTips", tips, "Hide in wardrobes. Throw things at the clown. Craft a key. Feed the raven.");

            Transform notification = Make.Ui("pnlNotificationGlobal", canvas.transform).transform;
            Make.Label("lblNotification", notification);
        }

        // A button drawn as a check box: GUIMain switches the Image of Background/Checkmark.
        static Button CheckBox(string name, Transform parent, string label)
        {
            Button box = Make.Button(name, parent);
            Image background = Make.Image("Background", box.transform);
            Make.Image("Checkmark", background.transform);
            Make.Label("Label", box.transform, label);
            return box;
        }

        // The loading screen, kept across loads (Splash.Awake hides it; only the first copy stays).
        // The level may place the same copy, so that a level started on its own can go back.
        internal static Splash LoadingScreen()
        {
            GameObject root = Make.Ui("Splash", null);
            root.Add<AudioListener>(l => l.enabled = false);
            Make.Slider("Slider", root.transform);
            Make.Label("Tip", root.transform);
            Text progress = Make.Label("lblProgress", root.transform);
            return root.Add<Splash>(s =>
            {
                s.hasText = true;
                s.lblProgress = progress;
                s.separateThread = false;
                s.hasTip = true;
                s.hasSlider = true;
            });
        }
    }
}
