/*
 * Turns a press and hold on this button into a drop force. While the button is held, a sibling
 * slider running from 1 to 10 climbs. On release, its value goes to GameManager.DropCurrentItem
 * and the slider hides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ForceSlider : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    private Button myButton;
    private Slider forceSlider;//forcePowerbarBg

    private float force = -1;
    private bool sliderInUse;


    private void Awake()
    {
        myButton = transform.GetComponent<Button>();
        forceSlider = transform.parent.Find("forceSlider").GetComponent<Slider>();
        forceSlider.gameObject.SetActive(false);

        forceSlider.maxValue = 10f;
        forceSlider.minValue = 1f;
        forceSlider.value = 1f;
    }

    void Update()
    {

        if (sliderInUse)
        {
            if (forceSlider.value < forceSlider.maxValue)
            {
                // Climbs 5 units per second, so from 1 it reaches the clamped maximum of 10 in 1.8
                // seconds.
                forceSlider.value += Time.deltaTime * 5f;
            }
            else
            {
                // At the top it steps back to 9.5 and climbs again, so holding keeps the value
                // near the top.
                forceSlider.value = forceSlider.value - 0.5f;// to je slajder na pocetak ponovo ....
            }
        }
    }

    private void OnEnable()
    {
   
    }



    public void OnPointerDown(PointerEventData eventData)
    {
        ShowOrHideSlider(true);
        sliderInUse = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        sliderInUse = false;
        GameManager.instance.DropCurrentItem(forceSlider.value);
        forceSlider.gameObject.SetActive(false);
    }

    

    public void ShowOrHideSlider(bool use)
    {
        if (use)
        {
            forceSlider.value = 1f;
        }
        forceSlider.gameObject.SetActive(use);
    }
}
