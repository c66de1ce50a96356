/*
 * Drives the main menu scene through a fresh Play per test and checks what the player sees and
 * what persists: panel and button lines in the printed screen, checkmark images, PlayerPrefs keys,
 * static Constants flags, the AudioManager's sources and the log. Each Play resets the host,
 * rewrites the prefs file and restores the game's statics, so no test sees another's choices.
 * Play's constructor sets Prime31.IAP.answerPaid back to false, so a test that wants a paid answer
 * sets it after construction. Screen lines end in "\n", and a match on a path plus newline pins an
 * exact object rather than any longer path starting with it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Scene 0: the main menu (jobs M1-M13; M11, reached by losing every life, is tested in HudTests).
    public class MenuTests
    {
        /// <summary>
        /// Every main-panel control lives under this path; appending a child name gives the full
        /// path that Play.Find and the click command take.
        /// </summary>
        const string Main = "Canvas/pnlMainMenu/pnlMain/";

        /// <summary>
        /// A box counts as ticked when the Image on its Background/Checkmark child is enabled, so
        /// this reads what is drawn, not a stored toggle value.
        /// </summary>
        static bool Checked(string box)
        {
            return Play.Find(Main + box + "/Background/Checkmark").GetComponent<Image>().enabled;
        }

        [Fact]
        public void M1_MenuOpensLockedWithNormalDifficultyAndMenuMusic()
        {
            Play play = new Play();
            string screen = play.Screen;
            Assert.Contains("panel  Canvas/pnlMainMenu/pnlMain\n", screen);
            Assert.DoesNotContain("pnlSettings", screen);
            Assert.Contains("music  HELLO IT Main Menu", screen);
            Assert.Contains("button " + Main + "btnBuy\n", screen);
            Assert.Contains("button " + Main + "btnRestore\n", screen);
            Assert.True(Checked("cxbNormal"));
            Assert.False(Checked("cxbHard"));
            // PlayerPrefs.GetInt gives 0 for a missing key, so this holds whether the menu saved
            // Normal as 0 or saved nothing.
            Assert.Equal(0, PlayerPrefs.GetInt("Difficulty"));
        }

        [Fact]
        public void M1_SavedDifficultyAndUnlockedGameAreShownAtStart()
        {
            Play play = new Play(prefs: "{\"Difficulty\":1}");
            // Set after new Play, because its constructor resets the stub to unpaid.
            Prime31.IAP.answerPaid = true;
            // The purchase saves the unlock, and reloading scene 0 makes the menu start again from
            // the saved Difficulty 1 and the unlocked state.
            play.Do("click " + Main + "btnBuy", "scene 0");
            Assert.True(Checked("cxbHard"));
            Assert.False(Checked("cxbNormal"));
            Assert.DoesNotContain("btnBuy", play.Screen);
            Assert.False(Constants.TIME_LIMITATION);
        }

        [Fact]
        public void M2_SettingsPauseTimeAndBackResumes()
        {
            Play play = new Play();
            play.Do("click " + Main + "btnSettings");
            Assert.Contains("panel  Canvas/pnlMainMenu/pnlSettings\n", play.Screen);
            // Opening settings freezes game time at 0, and Back has to set it back to 1.
            Assert.Equal(0f, Time.timeScale);
            play.Do("click Canvas/pnlMainMenu/pnlSettings/btnBack");
            Assert.Contains("panel  Canvas/pnlMainMenu/pnlMain\n", play.Screen);
            Assert.DoesNotContain("pnlSettings", play.Screen);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void M3_VolumeSlidersSetTheAudioManagerSaveAndReachListeners()
        {
            Play play = new Play();
            // A single Do runs its lines in order, so the settings panel is open before either
            // slider is moved.
            play.Do("click " + Main + "btnSettings", "slide Canvas/pnlMainMenu/pnlSettings/slSoundFX 0.3", "slide Canvas/pnlMainMenu/pnlSettings/slMusic 0.8");
            Assert.Equal(0.3f, AudioManager.instance.SoundFX, 3);
            Assert.Equal(0.8f, AudioManager.instance.Music, 3);
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("SoundFX"), 3);
            // The music volume is saved under the key BackgroundMusic, not Music.
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("BackgroundMusic"), 3);
            AudioSource[] sources = AudioManager.instance.GetComponents<AudioSource>();
            // Order matters: the first AudioSource carries the music volume and the second carries
            // the effects volume.
            Assert.Equal(0.8f, sources[0].volume, 3);
            Assert.Equal(0.3f, sources[1].volume, 3);
        }

        [Fact]
        public void M4_TipsPanelAndBack()
        {
            Play play = new Play();
            play.Do("click " + Main + "btnTips");
            Assert.Contains("panel  Canvas/pnlMainMenu/pnlTips\n", play.Screen);
            // The trailing newline keeps this from matching pnlMainMenu or pnlTips lines; it fails
            // only if the main panel itself is still listed.
            Assert.DoesNotContain("pnlMain\n", play.Screen);
            play.Do("click Canvas/pnlMainMenu/pnlTips/btnBack");
            Assert.Contains("panel  Canvas/pnlMainMenu/pnlMain\n", play.Screen);
            Assert.DoesNotContain("pnlTips", play.Screen);
        }

        [Fact]
        public void M5_DifficultyCheckmarksSwapAndSaveAsInt()
        {
            Play play = new Play();
            play.Do("click " + Main + "cxbHard");
            Assert.True(Checked("cxbHard"));
            Assert.False(Checked("cxbNormal"));
            Assert.Equal(Hardnes.Hard, Constants.DIFFICULTY);
            // The difficulty is saved as an int: Hard 1, Normal 0.
            Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
            play.Do("click " + Main + "cxbNormal");
            Assert.True(Checked("cxbNormal"));
            Assert.Equal(0, PlayerPrefs.GetInt("Difficulty"));
        }

        [Fact]
        public void M6_PlayShowsTheLoadingScreenThenTheLevel()
        {
            Play play = new Play();
            play.Do("click " + Main + "btnPlay");
            string loading = play.Screen;
            Assert.DoesNotContain("pnlMainMenu", loading);
            // Right after the click the menu is gone and the loading screen shows a tip and a
            // progress label.
            Assert.Contains("text   Splash/Tip = ", loading);
            Assert.Contains("text   Splash/lblProgress = \"Loading...", loading);
            play.Do("frames 1");
            // After one more frame the progress label is expected to read exactly this.
            Assert.Contains("Loading...15 %", play.Screen);
            play.Do("wait 1");
            // One more second is enough for scene 1 to finish loading and the splash to leave the
            // screen.
            Assert.Equal(1, Host.ActiveScene.buildIndex);
            Assert.DoesNotContain("Splash/", play.Screen);
        }

        [Fact]
        public void M7_StoredLastTipAdvancesInOrderAndWraps()
        {
            Play play = new Play(prefs: "{\"lastTip\":15}");
            play.Do("click " + Main + "btnPlay");
            Assert.Contains("Splash/Tip = \"Save Charlie.\"", play.Screen);
            // Waiting lets the level load, and scene 0 goes back to the menu so the second Play
            // click reads the lastTip saved by the first.
            play.Do("wait 1", "scene 0", "click " + Main + "btnPlay");
            Assert.Contains("Splash/Tip = \"Remove Ads\"", play.Screen);
            // Starting from a stored 15, the first loading screen shows one tip and the second
            // another, and lastTip is left at 0, so the index wrapped to the start.
            Assert.Equal(0, PlayerPrefs.GetInt("lastTip"));
        }

        [Fact]
        public void M8_BuyIsAnsweredUnpaidAndTheGameStaysLocked()
        {
            Play play = new Play();
            play.Do("click " + Main + "btnBuy");
            // With the default unpaid stub the purchase fails, and the game writes a line
            // containing purchase error: to the log.
            Assert.True(play.Logged("purchase error: "));
            // HasKey, not GetInt, so any saved unlockedGame value fails the test, even 0.
            Assert.False(PlayerPrefs.HasKey("unlockedGame"));
            Assert.True(Constants.TIME_LIMITATION);
            Assert.Contains("button " + Main + "btnBuy\n", play.Screen);
        }

        [Fact]
        public void M8_PaidPurchaseUnlocksTheGame()
        {
            Play play = new Play();
            Prime31.IAP.answerPaid = true;
            play.Do("click " + Main + "btnBuy");
            // The literal has to match the game's message character for character.
            Assert.Contains("\"Purchase of sku_item_unlock was successfull\"", play.Screen);
            Assert.Equal(1, PlayerPrefs.GetInt("unlockedGame"));
            Assert.DoesNotContain("btnBuy", play.Screen);
            Assert.DoesNotContain("btnRestore", play.Screen);
            Assert.False(Constants.TIME_LIMITATION);
            // A paid unlock clears both the time limitation and the ads flag.
            Assert.False(Constants.HAS_ADS);
        }

        [Fact]
        public void M9_RestoreRestoresNothing()
        {
            Play play = new Play();
            play.Do("click " + Main + "btnRestore");
            Assert.False(PlayerPrefs.HasKey("unlockedGame"));
            Assert.Contains("button " + Main + "btnBuy\n", play.Screen);
            Assert.DoesNotContain("successfull", play.Screen);
        }

        [Fact]
        public void M10_ShopAsksForTheProductOfEveryActiveSku()
        {
            Play play = new Play();
            // The product list is requested and received during the constructor's first frame,
            // before any click.
            Assert.True(play.Logged("Product list received"));
            Assert.True(play.Logged("sku_item_unlock"));
        }

        [Fact]
        public void M12_PrivacyPolicyOpensItsAddress()
        {
            Play play = new Play();
            play.Do("click " + Main + "btnPrivacy");
            // The host records the OpenURL call as a log line instead of opening anything, so the
            // test checks the log.
            Assert.True(play.Logged("Application.OpenURL: http://studio.example/Privacy-Policy-The-Clown.html"));
        }

        [Fact]
        public void M13_DebugConsoleShowsErrorsWithStackAndClears()
        {
            Play play = new Play();
            Debug.LogError("broken thing");
            // One error and one plain line are logged before the console is opened, so the filter
            // decides which one shows.
            Debug.Log("plain line");
            play.Do("click DebugConsole/Toggle");
            string console = Play.Find("DebugConsole/Console").transform.GetChild(0).GetComponent<Text>().text;
            Assert.Contains("broken thing", console);
            // The stack trace shown with the error includes the test class that logged it.
            Assert.Contains("MenuTests", console);
            Assert.DoesNotContain("plain line", console);
            play.Do("click DebugConsole/Clear");
            // Trim because a cleared console may still hold whitespace.
            Assert.Equal("", Play.Find("DebugConsole/Console").transform.GetChild(0).GetComponent<Text>().text.Trim());
            // A line added straight to the native console with Warning type is shown even though
            // plain Debug.Log lines are not.
            DebugConsoleNative.AddUserLog("hello", DebugConsoleNative.DebugType.Warning);
            Assert.Contains("hello", Play.Find("DebugConsole/Console").transform.GetChild(0).GetComponent<Text>().text);
        }
    }
}
