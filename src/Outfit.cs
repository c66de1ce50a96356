/*
 * Switches a character between two looks. It toggles the hat and hair objects and swaps the
 * materials in slots 1 and 3 of a skinned mesh. Start applies look 0.
 */
using UnityEngine;

public class Outfit : MonoBehaviour {
	public GameObject hat;
	public SkinnedMeshRenderer outfit;
	public GameObject hair;
	public Material outfit1;
	public Material outfit2;
	public Material feet1;
	public Material feet2;

	void Start(){
		SetOutfit(0);
	}

	public void SetOutfit(int num){
		// Any number other than 0 or 1 changes nothing.
		switch(num){
			case 0:
				hat.SetActive(false);
				hair.SetActive(true);
				// Renderer.materials returns a copy of the array, so the edited array must be
				// assigned back. This also needs at least four material slots.
				Material[] outfitMaterials0 = outfit.materials;
				outfitMaterials0[1] = outfit1;
				outfitMaterials0[3] = feet1;
				outfit.materials = outfitMaterials0;
				break;
			case 1:
				hat.SetActive(true);
				hair.SetActive(false);
				Material[] outfitMaterials1 = outfit.materials;
				outfitMaterials1[1] = outfit2;
				outfitMaterials1[3] = feet2;
				outfit.materials = outfitMaterials1;
				break;
		}
	}
}
