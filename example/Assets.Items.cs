// Resources: the item database, the Item assets and the Items/... prefabs (pick-ups kept in the
// house, the craft rewards, the crow's gift, the bear gun's dart) and Particles/Trail.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Example
{
    internal static partial class Assets
    {
        // The Item assets by ID, for the scene builders (Assets.ItemAsset, Assets.Pickup).
        static readonly Dictionary<int, Item> itemAssets = new Dictionary<int, Item>();

        static void Items()
        {
            ItemDatabase database = ScriptableObject.CreateInstance<ItemDatabase>();
            database.name = "itemDatabase";
            database.Populate();
            Make.Asset("itemDatabase", database);

            // One Item asset for each entry of the database, named as the item.
            itemAssets.Clear();
            foreach (ItemClass entry in database.allItems)
            {
                NewItem(entry.ID, entry.Name, TypeOf(entry.ID));
            }
            // Two more the level uses, not in the database (their pick-up logs "ItemClass is null").
            NewItem(21, "RC controller", ItemType.RcController);
            NewItem(22, "Bulb", ItemType.None);

            // Pick-ups loaded by name: the items left in the house (Items/<NameStatic>) ...
            foreach (ItemClass entry in database.allItems)
            {
                Make.Asset("Items/" + entry.NameStatic, Pickup(entry.NameStatic, ItemAsset(entry.ID), null, Vector3.zero));
            }
            // ... the craft rewards and the crow's gift.
            Make.Asset("Items/cetkica kljuc", Pickup("cetkica kljuc", ItemAsset(5), null, Vector3.zero));
            Make.Asset("Items/BearSleepGun", Pickup("BearSleepGun", ItemAsset(15), null, Vector3.zero));
            Make.Asset("Items/BasemantKey", Pickup("BasemantKey", ItemAsset(20), null, Vector3.zero));
            Make.Asset("Items/posteri_34", Pickup("posteri_34", ItemAsset(17), null, Vector3.zero));

            // The bear gun's dart: pooled by GameManager.CreatePool, shot from the gun's tip.
            GameObject dart = new GameObject("BearGunAmmo");
            dart.Body(false);
            dart.Add<CapsuleCollider>(c =>
            {
                c.radius = 0.02f;
                c.height = 0.2f;
            });
            dart.Add<AudioSource>(a => a.clip = new AudioClip("Dart", 0.5f));
            dart.Add<BearGunProjectile>();
            Make.Asset("Items/BearGunAmmo", dart);

            // The dust the RC car's wheels leave.
            GameObject trail = new GameObject("Trail");
            trail.Add<ParticleSystem>();
            Make.Asset("Particles/Trail", trail);
        }

        static ItemType TypeOf(int id)
        {
            switch (id)
            {
                case 1: return ItemType.Flashlight;
                case 2:
                case 14: return ItemType.Throwable;
                case 11:
                case 15: return ItemType.Gun;
                default: return ItemType.None;
            }
        }

        static void NewItem(int id, string name, ItemType type)
        {
            Item item = ScriptableObject.CreateInstance<Item>();
            item.name = name;
            item.ID = id;
            item.Name = name;
            item.itemType = type;
            item.Description = name + " description";
            // Held at the hand, which is low and to the right of the view's centre.
            item.posInHand = Vector3.zero;
            item.rotInHand = Vector3.zero;
            item.force = 100f;
            // The small model shown in the inventory's 3D slot.
            item.refObject = Host.MakePrefab(new GameObject(name + " model"));
            itemAssets[id] = item;
            Make.Asset("ItemData/" + name, item);
        }

        public static Item ItemAsset(int id)
        {
            return itemAssets[id];
        }

        // A pick-up as a designer makes one: a small box resting without physics until dropped,
        // with the Item it gives. The flashlight carries its light, the guns their tip.
        public static GameObject Pickup(string name, Item item, Transform parent, Vector3 position)
        {
            GameObject go = Make.Go(name, parent, position.x, position.y, position.z);
            // Kinematic where it lies; it falls once released (a craft reward is let go for 1 s).
            go.Body(true).useGravity = true;
            go.Box(0.3f, 0.3f, 0.3f);
            go.Add<MeshRenderer>();
            go.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Pickup;
                i.item = item;
                i.unityEvent = new UnityEvent();
            });
            if (item.itemType == ItemType.Flashlight)
            {
                go.Add<Flashlight>();
                Make.Go("light", go.transform, 0, 0, 0.1f).Add<Light>(l => l.enabled = false);
            }
            if (item.itemType == ItemType.Gun)
            {
                // Its -right is the gun's forward: the dart's flight.
                Make.Go("gunVrh", go.transform, 0, 0, 0.15f).transform.localRotation = Quaternion.Euler(0, 90, 0);
            }
            return go;
        }
    }
}
