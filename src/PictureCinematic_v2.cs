/*
 * Plays an intro slideshow. StartMe activates the object, hides every child of
 * container/ImagesContainer and, after two seconds, fades this Image's alpha in. Then one child at
 * a time slides from a random start position to endPosition, shrinks from 1.3 to 1 and tilts to a
 * random angle. Each FadeInEffect run starts the next one by name until imageCounter reaches the
 * child count, then FadeOutEffect takes over. FadeOutEffect scales the container up tenfold, saves
 * the watched flag, brings back the HUD and player, stops the cinematic audio and destroys the
 * object. imageCounter and previuosIndex carry progress between these coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PictureCinematic_v2 : MonoBehaviour {

    /// <summary>
    /// Image on this object; only its alpha is animated, by FadeInPanel.
    /// </summary>
    private Image image;
    /// <summary>
    /// Filled by GetAllImages in child order, and that order is the order the slides appear in.
    /// </summary>
    private List<GameObject> images = new List<GameObject>();
    //Images container
    private Transform imagesContainer;
    //Quadoved object that is animating
    public RectTransform endPosition;
    //Image container that is sliding to the right on end
    public RectTransform endPositionImageContainer;
    //Image container that is sliding to the left on end
    public RectTransform endPositionImageContainer2;
    public int imageCounter;

    public List<Sprite> loadedImages = new List<Sprite>();
    public List<Transform> startPositons = new List<Transform>();

    private float animDuration = 1.7f;

    private float secondAnimDuration = 1f;
    private float shorWaitTimeForNextAnim = 1f;
    private float shorWaitTimeForNextImage = 1f;
    private float longWaitTime = 3f;

    public List<Vector3> rotationList = new List<Vector3>();

    /// <summary>
    /// Starts at -1, which no index can equal, so the first angle pick always succeeds at once.
    /// </summary>
    public int previuosIndex = -1;

    private void Awake()
    {
        image = GetComponent<Image>();
		// Keeps the whole cinematic dormant and invisible until StartMe switches it on again.
		gameObject.SetActive (false);
    }

    public void StartMe()
    {
        gameObject.SetActive(true);

        //Rotation list z axis
        rotationList.Add(new Vector3(0, 0, 8f));
        rotationList.Add(new Vector3(0, 0, -8f));
        rotationList.Add(new Vector3(0, 0, 0));

        imagesContainer = transform.Find("container/ImagesContainer");
        GetAllImages();

        // Invoked by name with a two-second delay, so the panel fade starts two seconds after
        // StartMe.
        Invoke("InvokeCoroutine",2f);
    }

    void InvokeCoroutine()
    {
        StartCoroutine("FadeInPanel");
    }

    void GetAllImages()
    {
        // The child count is read once, so children added later are never shown.
        int counter = imagesContainer.childCount;
        for (int i = 0; i < counter; i++)
        {
            GameObject temp = imagesContainer.GetChild(i).gameObject;
            images.Add(temp);
            temp.SetActive(false);

        }
    }



    IEnumerator FadeInPanel()
    {
        float time = 0.0f;
        Color tempColor = image.color;

        // Alpha is forced to 0 first, so the fade always starts from transparent whatever colour
        // was set in the inspector.
        tempColor.a = 0f;
        image.color = tempColor;

        while (time < animDuration)
        {
            time += Time.deltaTime;
            // time usually overshoots animDuration on the last frame, but Mathf.Lerp clamps t to
            // 1, so alpha ends at exactly 1.
            tempColor.a = Mathf.Lerp(0, 1, time / animDuration);

            image.color = tempColor;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1.5f);
        StartCoroutine("FadeInEffect");
    }

    IEnumerator FadeInEffect()
    {
        if (imageCounter < images.Count)
        {
            images[imageCounter].SetActive(true);
            RectTransform rt = images[imageCounter].GetComponent<RectTransform>();
            //Na random se odabire pozicija epicentra

            int index = UnityEngine.Random.Range(0, startPositons.Count);

            rt.position = startPositons[index].position;

            Vector3 startPos = rt.localPosition;

            // The first child carries the scale and tilt while the outer rect only moves, so slide
            // and settle animate separately.
            RectTransform childRt = rt.GetChild(0).GetComponent<RectTransform>();
            childRt.localScale = new Vector2(1.3f, 1.3f);

            Vector2 startScale = childRt.localScale;
            Quaternion startRot = childRt.localRotation;



            // One angle per slide, picked before the two animation phases.
            Vector3 rotation = ImageRotationAngle();

            float time = 0.0f;

            while (time < animDuration)
            {
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;

                rt.localPosition = Vector3.Lerp(startPos, endPosition.localPosition, time / animDuration);
            }

            yield return new WaitForSeconds(shorWaitTimeForNextAnim);
            time = 0;
            while (time < secondAnimDuration)
            {
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
                childRt.localScale = Vector2.Lerp(startScale, new Vector2(1f, 1f), time / secondAnimDuration);
                childRt.localRotation = Quaternion.Lerp(startRot, Quaternion.Euler(rotation), time / secondAnimDuration);
            }

            imageCounter++;

            // Each slide starts a fresh coroutine by name and this one then ends. With 5 children,
            // FadeInEffect runs five times and the fifth run hands over to FadeOutEffect.
            if (imageCounter < images.Count)
            {
                yield return new WaitForSeconds(shorWaitTimeForNextImage);
                StartCoroutine("FadeInEffect");
            }
            else
            {
                yield return new WaitForSeconds(shorWaitTimeForNextImage);
                StartCoroutine("FadeOutEffect");
            }
        }
    }

    IEnumerator FadeOutEffect()
    {
        float time = 0.0f;


        Vector3 startScale = imagesContainer.localScale;
        Vector3 startPos = imagesContainer.localPosition;

        while (time < animDuration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            // Grows from the container's current scale to 10 over animDuration (1.7 s), zooming
            // the finished collage past the screen.
            imagesContainer.localScale = Vector2.Lerp(startScale, new Vector2(10f, 10f), time / animDuration);

        }


        gameObject.SetActive(false);
        // The key is written before the object is destroyed, so other code can read it to skip the
        // intro next time.
        PlayerPrefs.SetInt("ClownCinematicWatched", 1);
        GUIManager.instance.pnlHud.gameObject.SetActive(true);
        GameManager.instance.player.SetActive(true);
        AudioManager.instance.StopEffect();
        AudioManager.instance.StopCinematik();
        Destroy(gameObject);

        //Ugalsi image iz memorije
        Resources.UnloadUnusedAssets();



    }

    /// <summary>
    /// Draws random indices until one differs from previuosIndex, so two slides in a row never
    /// share an angle. For example, after index 1 the result is entry 0 or 2. It relies on
    /// rotationList having at least two entries once a first pick has been made.
    /// </summary>
    private Vector3 ImageRotationAngle()
    {
        bool success = false;
        Vector3 value = rotationList[0];

        while (!success)
        {
            int index = UnityEngine.Random.Range(0, rotationList.Count);
            if (index != previuosIndex)
            {
                previuosIndex = index;
                success = true;
                value = rotationList[index];
                break;
            }
        }

        return value;
    }
}
