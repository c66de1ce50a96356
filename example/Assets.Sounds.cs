// Resources: the sound clips (Music/..., Audio/Sounds/...), blank placeholders with a length. The
// same AudioManager code runs in every scene, so all of them are registered once. Clip names are
// unique: AudioManager keeps its clips by name.
namespace Example
{
    internal static partial class Assets
    {
        // The telephone's messages (Telephone.telephoneAudioNames, played in this order).
        internal static readonly string[] TelephoneMessages = { "Telephone message 1", "Telephone message 2", "Telephone message 3", "Telephone message 4" };

        static void Sounds()
        {
            // Background music (AudioManager.ChangeBackgroundSound).
            const string music = "Music/BackgroundSounds/";
            Make.Clip(music + "HELLO IT Main Menu", 60f);
            Make.Clip(music + "HELLO IT Level theme (outdoors)", 60f);
            Make.Clip(music + "HELLO IT SFX Klovn hvatanje 1", 5f);
            Make.Clip(music + "WinningScreen", 10f);
            Make.Clip(music + "Kuca klovna", 60f);
            Make.Clip(music + "HELLO IT Cinematic 2", 30f);

            // Effects by name (AudioManager.PlayEffect, PlayTelephoneEffect).
            const string effects = "Music/SoundEffects/";
            foreach (string name in new[] { "Udarac u klovna", "YouAreDead04", "correct", "wrong", "DoorLocked", "Pickupitem", "PaperIn", "PaperOut", "bowling1", "bowling2" })
            {
                Make.Clip(effects + name, 1f);
            }
            Make.Clip(effects + "Cool stopwatch sound", 15f);
            Make.Clip(effects + "Snoring Sound Effect", 3f);
            foreach (string name in TelephoneMessages) Make.Clip(effects + name, 4f);

            // Folders AudioManager loads whole; PlayEffectFromFolder picks one at random, so none is empty.
            Make.Clip(effects + "Kad te trazi i stoji pored tebe/Trazi 1", 2f);
            Make.Clip(effects + "Kad te trazi i stoji pored tebe/Trazi 2", 2f);
            Make.Clip(effects + "Kad te uhvati klovn/Uhvati 1", 2f);
            Make.Clip(effects + "Kada trci za tobom, pored koraka/Trci 1", 2f);
            Make.Clip(effects + "Kada stoji negde,cisti i radi rutinu/Rutina 1", 2f);
            Make.Clip(effects + "zamka sklapanje/Zamka 1", 1f);
            Make.Clip(effects + "MUSIC/MUSIC 1", 60f);
            Make.Clip(effects + "Slenderman-loop/Slenderman loop 1", 30f);

            // The RC car's sounds (AudioManager with hasRCVehicle).
            const string car = "Audio/Sounds/";
            foreach (string name in new[] { "Car", "Truck", "TractorSmall", "TractorBig", "Harvester", "CaneHarvester", "ReverseBeeper", "GrainPouring" })
            {
                Make.Clip(car + name, 2f);
            }
            foreach (string name in new[] { "HornCar", "HornTractorSmall", "HornTractorBig", "HornTruck" })
            {
                Make.Clip(car + "Horns/" + name, 1f);
            }
            Make.Clip(car + "CrashSounds/Crash1", 1f);
            Make.Clip(car + "CrashSounds/Crash2", 1f);
        }
    }
}
