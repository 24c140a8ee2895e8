/*
 * Builds a word from on-screen key presses: AddLetter appends to the text box, hides the
 * placeholder text and plays a click sound, while DeleteLetter removes the last character.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManagerDwellClick : MonoBehaviour
{
    AudioSource audioData;
    public static GameManagerDwellClick Instance;

    [SerializeField] TextMeshProUGUI textBox;
    [SerializeField] GameObject dummyText;
    void Start()
    {
        Instance = this;
        textBox.text = "";
        audioData = GetComponent<AudioSource>();
    }
    public void DeleteLetter()
    {
        // On an empty box nothing happens, not even the sound.
        if(textBox.text.Length != 0)
        {
            audioData.Play();
            textBox.text = textBox.text.Remove(textBox.text.Length - 1, 1);
        }
    }
    public void AddLetter(string letter)
    {
        dummyText.SetActive(false);
        audioData.Play();
        textBox.text = textBox.text + letter;
    }
    public void SubmitWord()
    {
        
    }
}
