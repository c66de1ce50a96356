// Resources: the Player prefab, the first-person player GameManager.SetupGame places at
// SpawnPosition.
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

namespace Example
{
    internal static partial class Assets
    {
        static void Player()
        {
            // The root is the body: its collider meets the level's triggers, its kinematic
            // Rigidbody makes it a party to trigger messages without falling.
            GameObject player = new GameObject("Player").Tagged("Player");
            player.Body(true);
            player.Add<CapsuleCollider>(c =>
            {
                c.radius = 0.4f;
                c.height = 1.8f;
            });
            player.Add<AudioSource>();
            player.Add<FirstPersonController>(f =>
            {
                f.m_canMove = true;
                f.m_canControl = true;
                f.m_WalkSpeed = 2.5f;
            });
            PlayerHelper helper = player.Add<PlayerHelper>();

            // Child 0: the eyes (GameManager takes GetChild(0) as the player's camera).
            GameObject eyes = Make.Go("Camera", player.transform, 0, 0.6f, 0).Tagged("MainCamera");
            eyes.Add<Camera>(c => c.fieldOfView = 60);
            eyes.Add<AudioListener>();
            // The arm that holds the picked-up items (and the bulb), low and right, off the aim rays.
            helper.Arm = Make.Go("Hand", eyes.transform, 0.35f, -0.35f, 0.6f).transform;
            Make.Go("ItemCamera", eyes.transform).Add<Camera>();
            // The fall-death camera with its clip, shown by GameManager.EndGameGround.
            GameObject camDeath = Make.Go("CamDeath", eyes.transform).Off();
            camDeath.Add<Camera>();
            camDeath.Add<Animation>(a => a.AddClip(Make.Anim("CamDeath", 2f), "CamDeath"));
            // The hand of the click-to-collect part (G45), with CollectStaf itself: its Start
            // waits until the player is shown, so it finds this hand and this camera.
            Make.Go("hand", eyes.transform, 0.35f, -0.35f, 0.6f).Add<CollectStaf>();

            Make.Asset("Player", player);
        }
    }
}
