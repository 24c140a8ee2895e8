/*
 * Swaps button images on hover for the home, retry and video buttons. Each Enter handler sets that
 * button's "2" sprite, and the matching Exit handler restores its "1" sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSprite : MonoBehaviour
{
    [SerializeField] private Image homeButton;
    [SerializeField] private Image retryButton;
    [SerializeField] private Image videoButton;

    [SerializeField] private Sprite homeButton1;
    [SerializeField] private Sprite retryButton1;
    [SerializeField] private Sprite videoButton1;

    [SerializeField] private Sprite homeButton2;
    [SerializeField] private Sprite retryButton2;
    [SerializeField] private Sprite videoButton2;

    /// <summary>
    /// Enter and Exit only assign sprites, so calling either one twice leaves the same image.
    /// </summary>
    public void OnHomeEnterButton()
    {
        homeButton.sprite = homeButton2; 
    }


    public void OnHomeExitButton()
    {
        homeButton.sprite = homeButton1; 
    }

    //retry button
    
    public void OnRetryEnterButton()
    {
        retryButton.sprite = retryButton2; 
    }


    public void OnRetryExitButton()
    {
        retryButton.sprite = retryButton1; 
    }

    //video button

    public void OnVideoEnterButton()
    {
        videoButton.sprite = videoButton2; 
    }


    public void OnVideoExitButton()
    {
        videoButton.sprite = videoButton1; 
    }
}
