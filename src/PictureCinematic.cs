/*
 * Plays a slideshow of sprites in a grid of Image slots. StartMe finds the "Grid" child, collects
 * its Image children, sizes the grid cells and starts FadeIn. FadeIn takes the next batch of
 * sprites from imageCounter and fades and scales them in one slot at a time. FadeOut then dims
 * every slot and, while sprites remain, starts FadeIn again. The two coroutines call each other by
 * name and share imageCounter as the read position.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictureCinematic : MonoBehaviour
{
    /// <summary>
    /// If this list is null or empty when GetImages runs, it is filled with every sprite under the
    /// Resources folder "CinematicImages".
    /// </summary>
    public List<Sprite> loadImages; 
    /// <summary>
    /// Index of the next sprite to show. It goes up after each slot finishes fading in, and it sets
    /// where the next batch starts.
    /// </summary>
    int imageCounter;
    GameObject pnlPictureContainer;
    List<Image> placeForImage = new List<Image>();
    float longWaitingTime = 5f;
    float shortWaitingTime = 3f;
    /// <summary>
    /// Length in seconds of each fade-in loop. Alpha is set to the elapsed time and scale is
    /// clamped at 1, so the image is at full size after the first second and held for the rest.
    /// </summary>
    float duration = 3f;

    bool fadeIn = true;

    private void StartMe()
    {
        // Needs a direct child named "Grid"; otherwise Find returns null and reading gameObject
        // throws.
        pnlPictureContainer = transform.Find("Grid").gameObject;
        CollectAllImages();
        FixGrid();                     

        StartCoroutine("FadeIn");
    }


    /// <summary>
    /// Keeps only children that have an Image, in child order. Slot i in FadeIn is therefore the
    /// i-th such child.
    /// </summary>
    void CollectAllImages()
    {
        for (int i = 0; i < pnlPictureContainer.transform.childCount; i++)
        {
			Image tmpImg = pnlPictureContainer.transform.GetChild(i).GetComponent<Image>();
			if (tmpImg != null)
			{
				placeForImage.Add(tmpImg);
			}
        } 
    }

    void FixGrid()
    {
        GridLayoutGroup myGrid = pnlPictureContainer.GetComponent<GridLayoutGroup>();
        if (myGrid != null && myGrid.enabled)
        {
            // Counts every child, including ones without an Image. For example, with a screen 1100
            // wide and 4 children, each cell is (1100 - 100) / 4 = 250 wide.
            int count = pnlPictureContainer.transform.childCount;
            // Screen.height is an int, so this halves with integer division before the value
            // becomes a float.
            float height = Screen.height / 2;  
            float width = (Screen.width -100f)/ count;
            myGrid.cellSize = new Vector2(width, height); 
        }
    }


    /// <summary>
    /// Shows up to three slots in turn: set the sprite, then fade it in, then wait. At least one
    /// sprite must exist from imageCounter onward, or tmpList[0] throws. The batch never holds more
    /// sprites than there are slots, so slots 1 and 2 exist whenever the code reaches them. With
    /// more than three slots, only the first three are filled. Since imageCounter counts only the
    /// sprites shown, the next batch still starts at the first unshown sprite.
    /// </summary>
    IEnumerator FadeIn()
    {
        List<Sprite> tmpList = GetImages(imageCounter);
        // Starts from the slot's existing color, so its RGB is kept and only alpha changes.
        Color newColor = placeForImage[0].color;
        RectTransform rt = placeForImage[0].GetComponent<RectTransform>();
        placeForImage[0].sprite = tmpList[0];
        yield return new WaitForSeconds(shortWaitingTime);

        float time = 0;
        while (time < duration)
        {
            time += Time.deltaTime;
            newColor.a = time;
            rt.localScale = new Vector2(Mathf.Clamp(time, 0, 1), Mathf.Clamp(time, 0, 1));
            placeForImage[0].color = newColor;
            yield return new WaitForEndOfFrame();
        } 

        imageCounter++;
        yield return new WaitForSeconds(shortWaitingTime);

        // Stops early when the batch has fewer sprites than the next slot needs, then goes
        // straight to the fade-out.
        if (tmpList.Count <= 1)
        {
            StartCoroutine("FadeOut");
            yield break;
        }
        newColor = placeForImage[1].color;
        rt = placeForImage[1].GetComponent<RectTransform>();
        placeForImage[1].sprite = tmpList[1];
        time = 0;
        while (time < duration)
        {
            time += Time.deltaTime;
            newColor.a = time;
            rt.localScale = new Vector2(Mathf.Clamp(time, 0, 1), Mathf.Clamp(time, 0, 1));
            placeForImage[1].color = newColor;
            yield return new WaitForEndOfFrame();
        } 
        imageCounter++;
        yield return new WaitForSeconds(shortWaitingTime);

        if (tmpList.Count <= 2)
        {
            StartCoroutine("FadeOut");
            yield break;
        }
        newColor = placeForImage[2].color;
        rt = placeForImage[2].GetComponent<RectTransform>();
        placeForImage[2].sprite = tmpList[2];
        time = 0;
        while (time < duration)
        {
            time += Time.deltaTime;
            newColor.a = time;
            rt.localScale = new Vector2(Mathf.Clamp(time, 0, 1), Mathf.Clamp(time, 0, 1));
            placeForImage[2].color = newColor;
            yield return new WaitForEndOfFrame();
        } 
        imageCounter++;
        yield return new WaitForSeconds(shortWaitingTime);

        StartCoroutine("FadeOut");

        yield return null;
    }

    /// <summary>
    /// Alpha starts at duration / 2 (1.5) and falls by each frame's deltaTime until it reaches zero
    /// or just below. It is applied to every slot, including those left empty in this batch. Scale
    /// is not reset here; the next FadeIn scales each slot up again from near zero.
    /// </summary>
    IEnumerator FadeOut()
    {
        float tmpDuration = duration / 2;
        while (tmpDuration > 0)
        {
            tmpDuration -= Time.deltaTime;
            yield return new WaitForEndOfFrame();

            for (int i = 0; i < placeForImage.Count; i++)
            {
                Color newColor = placeForImage[i].color;
                newColor.a = tmpDuration;
                placeForImage[i].color = newColor;
            }
        }

        // For example, with 5 sprites and 3 slots, the first pass shows sprites 0 to 2 and sets
        // imageCounter to 3. The second pass shows sprites 3 and 4, leaving imageCounter at 5, so
        // the cycle stops.
        if (imageCounter < loadImages.Count)
        {
            StartCoroutine("FadeIn");
        }
        yield return null;
    }

    /// <summary>
    /// Returns the sprites from startVal up to the slot count, skipping indices past the end of the
    /// list. For example, startVal 3 with 3 slots and 5 sprites gives indices 3 and 4.
    /// </summary>
    List<Sprite> GetImages(int startVal = 0)
    {
        if (loadImages == null || loadImages.Count == 0)
        {
            loadImages = new List<Sprite>();

            loadImages = Resources.LoadAll<Sprite>("CinematicImages").ToList();
        }

        List<Sprite> tmpList = new List<Sprite>();

        for (int i = startVal; i < (startVal + placeForImage.Count); i++)
        {
            if (loadImages.Count > i)
            {
                tmpList.Add(loadImages[i]);
            }
        }

        return tmpList;
    }

    /// <summary>
    /// Deactivates the game object of every collected slot.
    /// </summary>
    void TurnOffPlaceForImages()
    {
        for (int i = 0; i < placeForImage.Count; i++)
        {
            placeForImage[i].gameObject.SetActive(false);
        }
    }
}
