using UnityEngine;
using UnityEngine.EventSystems;

public class CloseOnClickHelper : MonoBehaviour,IPointerDownHandler
{
    //zatvara otvoreni pnl credits kad se klikne na okvir
    public GameObject objectToClose;


    private bool isClicked;
    private void OnEnable()
    {
        isClicked = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (objectToClose == null)
            return;
        if (!isClicked)
        {
            GUIManager.instance.FadeInOut(false, string.Empty);//obj sa parentom vraca karticu, ne moze da se izvrsi kada je deaktiviran
            isClicked = true;
        }
        
    }
}
