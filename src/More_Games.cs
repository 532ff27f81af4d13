/*
 * Downloads an icon for each entry of Images from the matching entry of urlImages, and opens links
 * on request. LoadIcon fetches one image at a time with the legacy WWW class and waits for each to
 * finish. On success it wraps the texture in a full-size sprite pivoted at its centre; a failed
 * download leaves that Image's current sprite. urlImages needs at least as many entries as Images.
 */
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
            if (_www.error == null)
            {
                Texture2D _tex = _www.texture;
                Images[i].sprite = Sprite.Create(_tex, new Rect(Vector2.zero, new Vector2(_tex.width, _tex.height)), new Vector2(0.5f, 0.5f));
            }
            _www.Dispose();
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
