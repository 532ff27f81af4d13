/*
 * Runs the eating step. Start copies the mould, cream and candy sprites from GameManager's static
 * arrays, and each click takes one bite. A bite clones MaskObj in place and a Mask at the pointer,
 * then nests the first clone under the second. After ten bites, the next click completes the
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage7 : MonoBehaviour
{
    public GameObject MaskObj;
    public GameObject Mask;
    public Image[] FormsForBaking;
    public Image[] Cream;
    public Image[] Candy;

    [Space(20)]
    public GameObject[] TutorialObj;

    private int Score;

    void Start()
    {
        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[0].SetActive(true);
        }

        for (int i = 0; i < FormsForBaking.Length; i++)
        {
            FormsForBaking[i].sprite = GameManager.FormsForBaking[i];
            Cream[i].sprite = GameManager.Cream[i];
            Candy[i].sprite = GameManager.Candy[i];
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            EatManager();
        }
    }

    private void EatManager()
    {
        // Hides the hint from the fifth click onward, once Score has passed 3.
        if (Score > 3)
        {
            TutorialObj[0].SetActive(false);
        }

        if (Score < 10)
        {
            GameObject CopyGO = Instantiate(MaskObj, MaskObj.transform.parent);
            CopyGO.SetActive(true);
            CopyGO.transform.position = MaskObj.transform.position;

            GameObject MaskCopy = Instantiate(Mask, Mask.transform.parent);
            MaskCopy.SetActive(true);
            MaskCopy.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);

            // SetParent keeps world position by default, so the clone stays where MaskObj was
            // while now belonging to the bite mask at the pointer.
            CopyGO.transform.SetParent(MaskCopy.transform);

            Score++;
        }
        else
        {
            // Every click after the tenth calls LevelComplite again; the bite clones are never
            // removed.
            FindObjectOfType<GameManager>().LevelComplite();
        }
    }
}
