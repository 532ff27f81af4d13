/*
 * Checks network reachability on start. With no connection the NoNetwork panel appears after one
 * second; otherwise GameManager.NextStage is called after two. RestartButton hides the panel and
 * runs the check again. Update spins SunShine by 2.5 degrees per frame, so its speed follows the
 * frame rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    public GameObject NoNetwork;
    public Transform SunShine;

    void Start()
    {
        StartCoroutine(InitializeNetwork());
    }

    void Update()
    {
        SunShine.Rotate(0, 0, 2.5f);
    }

    IEnumerator InitializeNetwork()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                yield return new WaitForSeconds(1.0f);
                NoNetwork.SetActive(true);
                break;

            case NetworkReachability.ReachableViaCarrierDataNetwork:
                yield return new WaitForSeconds(2.0f);
                FindObjectOfType<GameManager>().NextStage();
                break;

            case NetworkReachability.ReachableViaLocalAreaNetwork:
                yield return new WaitForSeconds(2.0f);
                FindObjectOfType<GameManager>().NextStage();
                break;
        }
    }

    public void RestartButton()
    {
        NoNetwork.SetActive(false);
        StartCoroutine(InitializeNetwork());
    }
}
