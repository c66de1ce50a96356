/*
 * Jitters a camera transform around a resting local position while Shake_It is set, for a
 * countdown of shakeDuration seconds scaled by decreaseFactor. ShakeChange sets the flag, restarts
 * the countdown and, when turning the shake off, puts the camera back at rest. The rest position
 * is captured in OnEnable, so it is wherever the camera sits when the component is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraShake : MonoBehaviour
{
    public bool Shake_It;

    public bool Do_blackOut;
    public Transform camTransform;

    // How long the object should shake for.
    public float shakeDuration;
    public float initialshakeDuration;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    public Image BlackOut_Image;
    float fade;
    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }

        // Keeps the inspector duration so ShakeChange can restart the countdown from it.
        initialshakeDuration = shakeDuration;
    }

    void OnEnable()
    {
        
        // Awake runs before OnEnable on the same script, so camTransform is already filled in
        // here.
        originalPos = camTransform.localPosition;

        if (BlackOut_Image != null && Do_blackOut == true)
        {
        }
       
    }

    IEnumerator FadeToBlack()
    {
        BlackOut_Image.color = Color.black;
        BlackOut_Image.canvasRenderer.SetAlpha(0.0f);

        BlackOut_Image.CrossFadeAlpha(1.0f, shakeDuration, false);
        while (shakeDuration > 0)
        {
            yield return null;
        }
        BlackOut_Image.color = Color.white;
        yield return new WaitForSeconds(2f);
        FadeOut();
    }

    void FadeOut()
    {

        shakeDuration = initialshakeDuration;
        BlackOut_Image.color = Color.black;
        BlackOut_Image.canvasRenderer.SetAlpha(1.0f);
        BlackOut_Image.CrossFadeAlpha(0.0f, initialshakeDuration * 2f, false);
    }


    public void ShakeChange(bool flag)
    {
        Shake_It = flag;
        // Each call resets the countdown, so calling with true again restarts a shake that has
        // finished.
        shakeDuration = initialshakeDuration;

        if (!flag)
        {
            camTransform.localPosition = originalPos;
        }
    }

    void Update()
    {
        if (Shake_It == true)
        {
            if (shakeDuration > 0)
            {
                // insideUnitSphere stays within radius 1, so with shakeAmount 0.7 the camera moves
                // at most 0.7 units from rest each frame.
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                // With decreaseFactor 1 and shakeDuration 0.5 the shake lasts half a second of
                // game time; a factor of 2 halves that.
                shakeDuration -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                // Clamping to zero keeps the camera at rest while Shake_It stays true, until
                // ShakeChange resets the countdown.
                shakeDuration = 0f;
                camTransform.localPosition = originalPos;
            }
        }
    }
}
