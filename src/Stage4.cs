/*
 * Runs the mould-filling step. After NextStage closes the mould tray and reveals the plate,
 * holding the pointer drags the plate toward it. When the plate comes within 0.25 units of an
 * empty dough slot, the plate snaps there, plays its drop animation, and reveals that slot tinted
 * with GameManager.ColorTesto. Four filled slots complete the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage4 : MonoBehaviour
{
    public GameObject PlateObj;
    public GameObject Moulds;
    public Transform[] testo;
    [Space(20)]
    public GameObject[] TutorialObj;

    /// <summary>
    /// Freeze time after a drop, during which the plate stops following the pointer.
    /// </summary>
    private float timerFrizz;
    private int score;

    void Start()
    {
        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[0].SetActive(true);
        }
    }

    void Update()
    {
        PlateManager();
    }

    private void PlateManager()
    {
        if(timerFrizz > 0)
        {
            timerFrizz -= Time.deltaTime;
        }

        if (Input.GetMouseButton(0) && PlateObj.activeSelf)
        {
            if (timerFrizz <= 0)
            {
                // The plate closes 8 × deltaTime of the remaining gap each frame, so it trails the
                // finger smoothly rather than jumping to it.
                PlateObj.transform.position = Vector3.Lerp(PlateObj.transform.position, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0), Time.deltaTime * 8);
            }

            for (int i = 0; i < testo.Length; i++)
            {
                // A slot counts only while it is still inactive, so a filled mould can never add
                // to the score twice.
                if (Vector2.Distance(testo[i].position, PlateObj.transform.position) < .25f && !(testo[i].gameObject.activeSelf))
                {
                    PlateObj.GetComponent<Animator>().Play("Drop");
                    PlateObj.transform.position = testo[i].position;
                    testo[i].gameObject.SetActive(true);
                    testo[i].GetComponent<UnityEngine.UI.Image>().color = GameManager.ColorTesto;
                    // Holds the plate on the mould for 0.55 s so the drop animation plays before
                    // dragging resumes.
                    timerFrizz = .55f;
                    score++;
                }
            }
        }

        // Completion needs four fills regardless of how many slots exist. Disabling the component
        // stops Update, so LevelComplite is called only once.
        if (score >= 4)
        {
            FindObjectOfType<GameManager>().LevelComplite();
            this.enabled = false;
        }
    }

    public void NextStage()
    {
        StartCoroutine(StagePlateNext());
    }

    IEnumerator StagePlateNext()
    {
        Moulds.GetComponent<Animator>().Play("Close");
        // The plate appears only after one second, once the close animation has had time to play.
        yield return new WaitForSeconds(1F);

        PlateObj.SetActive(true);

        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[1].SetActive(true);
        }

        PlateObj.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = GameManager.ColorTesto; 
    }
}
