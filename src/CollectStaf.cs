/*
 * Each frame casts a ray from the screen centre of the first Camera found. Objects tagged
 * Collectable that are closer than 2 units get highlighted, and a left click parents them to the
 * "hand" transform, records them in GameManager's CollectedItems and makes the newest one the item
 * in use. Pressing T releases the item in use back to physics with a push and removes it from both
 * the collected list and the Inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectStaf : MonoBehaviour {

	Camera cam;

	private void Awake()
	{
	}

	// Use this for initialization
	void Start () {
Arm=GameObject.Find("hand").transform;
		cam=FindObjectOfType<Camera>();
	}
    Transform Arm;
    // Update is called once per frame
    void Update () {

		Ray r = cam.ViewportPointToRay (new Vector3 (0.5f, 0.5f, 0));
		RaycastHit hit;
        

		// The ray reaches 2.5 units, but only hits under 2 are acted on, so objects between 2 and
		// 2.5 units away are ignored.
		if (Physics.Raycast (r, out hit, 2.5f)) {
			if (hit.distance < 2) {

				if (hit.transform.CompareTag ("Collectable")) {
					// The highlight child is turned on here for every frame the item is aimed at,
					// and this script only turns it off again on pickup.
					hit.transform.Find ("Oreol").gameObject.SetActive (true);
				}

				if (hit.transform.CompareTag ("Collectable")&&Input.GetMouseButtonDown (0)) {
					hit.transform.Find ("Oreol").gameObject.SetActive (false);
					// Making the body kinematic stops physics from pulling the item out of the
					// hand while it is parented there.
					hit.transform.GetComponent<Rigidbody> ().isKinematic = true;
					hit.transform.parent = Arm;
                    hit.transform.position = Arm.position;
                    GameManager.instance.CollectedItems.Add(hit.transform.gameObject);
                    // The newest pickup always becomes the item in use; a previously held item
                    // stays in CollectedItems, still parented to the hand.
                    GameManager.instance.ItemInUse = GameManager.instance.CollectedItems[GameManager.instance.CollectedItems.Count - 1];

                    ItemPickup itemPickup = hit.transform.GetComponent<ItemPickup>();
                    if(itemPickup!=null)
                    {
                        Debug.Log("Nasao si item,treba ga pokupiti"); 
                        itemPickup.PickUp();
                    }
                }

			}
		}

        if (Input.GetKeyDown(KeyCode.T) && GameManager.instance.ItemInUse!=null)
        {
            GameObject ItemToThrow = GameManager.instance.ItemInUse;
            GameManager.instance.CollectedItems.Remove(ItemToThrow);
            ItemToThrow.transform.SetParent(null);
            ItemToThrow.GetComponent<Rigidbody>().isKinematic = false;
            // The push follows this object's forward direction with a force of 100 in the default
            // force mode.
            ItemToThrow.GetComponent<Rigidbody>().AddForce(transform.forward * 100);
            GameManager.instance.ItemInUse = null;


            ItemPickup itemPickup = ItemToThrow.GetComponent<ItemPickup>();
            if (itemPickup != null)
            {
                Item item= itemPickup.item;
                Inventory.instance.Remove(item, true);
            }
                
               
        }
    }
}
