using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class More_Games : MonoBehaviour
{
    public Image[] Images;
    public string[] urlImages;
    void Start()
    {
        StartCoroutine(LoadIcon());
    }

    IEnumerator LoadIcon()
    {
        for (int i = 0; i < Images.Length; i++)
        {
            WWW _www = new WWW(urlImages[i]);
            yield return _www;
            Sprite _img = Sprite.Create(_www.texture, new Rect(Vector2.zero, new Vector2(512, 512)), new Vector2(0.5f, 0.5f));
            Images[i].sprite = _img;
        }
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void moreapp1()
    {
        Application.OpenURL("http://moregames.example/links/link1");
    }
    public void moreapp2()
    {
        Application.OpenURL("http://moregames.example/links/link2");
    }
    public void moreapp3()
    {
        Application.OpenURL("http://moregames.example/links/link3");
    }
    public void moreapp4()
    {
        Application.OpenURL("http://moregames.example/links/link4");
    }
    public void moreapp5()
    {
        Application.OpenURL("http://moregames.example/links/link5");
    }
}
