/*
 * Holds the stage 1 score that DragAndDrop raises, and shows the first tutorial object at start
 * only when its grandparent is active in the hierarchy.
 */
using UnityEngine;

public class Stage1 : MonoBehaviour
{
    public int Score;
    public GameObject[] TutorialObj;
    void Start()
    {
        if(TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[0].SetActive(true);
        }
    }
}
