/*
 * Checks one spoken phrase with the Azure Speech SDK. After a five-second intro the activity panel
 * appears, and each ButtonClick recognizes one utterance, removes its last character, uppercases
 * it and compares it with the expected sentence. The rest of ButtonClick runs off the main thread,
 * so it only writes locked fields and the one/two flags, and Update applies them to the UI each
 * frame. On a match the tick and victory sound play and the success scene loads five seconds
 * later. On a mismatch the error feedback shows and BlankText resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using System;
using UnityEngine.Networking;
using System.Threading.Tasks;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.CognitiveServices.Speech;
using Image = UnityEngine.UI.Image;
using Debug = UnityEngine.Debug;


using Application = UnityEngine.Application;
using UnityEngine.EventSystems;

public class SpeechToTextAzure : MonoBehaviour
{
    [SerializeField] private TMP_Text outputText;
    [SerializeField] private UnityEngine.UI.Button startRecoButton;

    [SerializeField]
    private GameObject startText;
    [SerializeField]
    private GameObject startActivity;
    [SerializeField]
    private GameObject muteButton;
    [SerializeField]
    private GameObject unmuteButton;
    [SerializeField]
    private GameObject textNotMatch;
    [SerializeField]
    private GameObject tickAnim;
    [SerializeField]
    private GameObject wrongAnim;

    public AudioSource mistakeSound;
    public AudioSource victorySound;

    /// <summary>
    /// Guards message and waitingForReco, which ButtonClick writes from a thread-pool continuation
    /// and Update reads on the main thread.
    /// </summary>
    private object threadLocker = new object();

    /// <summary>
    /// Set by ButtonClick and read by Update, which does the Unity object work and clears each flag
    /// so its feedback runs once per result.
    /// </summary>
    private bool one, two;

    /// <summary>
    /// Recognized text is compared with this only after its final character is removed and it is
    /// uppercased, so it carries no trailing punctuation.
    /// </summary>
    string sentence = "I FEEL INDEPENDENT";

    private string message = string.Empty;
    public bool waitingForReco;
    public bool micPermissionGranted;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Start: Initializing UI elements and starting activity.");
        textNotMatch.SetActive(false);
        tickAnim.SetActive(false);
        wrongAnim.SetActive(false);


        startActivity.SetActive(false);
        // This is scheduled before the null checks below, so the activity panel still appears
        // after five seconds even when Start returns early.
        Invoke(nameof(StartActivity), 5);

        if (outputText == null)
        {
            Debug.LogError("Start: outputText property is null! Assign a UI Text element to it.");
            return;
        }
        else if (startRecoButton == null)
        {
            // When outputText is assigned, Update shows this message in it on the next frame.
            message = "startRecoButton property is null! Assign a UI Button to it.";
            Debug.LogError("Start: " + message);
        }
        else
        {
            Debug.Log("Start: UI elements are properly assigned.");
        }
    }

    public void StartActivity()
    {
        Debug.Log("StartActivity: Activating startActivity and hiding startText.");
        startActivity.SetActive(true);
        startText.SetActive(false);
    }

    // Call this method to start speech recognition
    public async void ButtonClick()
    {

        Debug.Log("ButtonClick: Button clicked. Starting speech recognition process.");

        // Each click builds a new config and recognizer; the using block disposes the recognizer
        // once the result has been handled.
        SpeechConfig config = SpeechConfig.FromSubscription("YOUR_SPEECH_SUBSCRIPTION_KEY", "centralindia");

        unmuteButton.SetActive(true);
        muteButton.SetActive(false);
        Debug.Log("ButtonClick: Toggled mute/unmute buttons.");

        using (SpeechRecognizer recognizer = new SpeechRecognizer(config))
        {
            lock (threadLocker)
            {
                waitingForReco = true;
            }
            Debug.Log("ButtonClick: waitingForReco set to true. Starting recognition...");

            // Listens for a single utterance from the default microphone. ConfigureAwait(false)
            // lets the rest of this method resume on a thread-pool thread, so from here on it only
            // sets flags and locked fields.
            SpeechRecognitionResult result = await recognizer.RecognizeOnceAsync().ConfigureAwait(false);
            Debug.Log($"ButtonClick: Recognition completed. Result reason: {result.Reason}");

            string newMessage = string.Empty;
            if (result.Reason == ResultReason.RecognizedSpeech)
            {
                newMessage = result.Text.Remove(Math.Max(result.Text.Length - 1, 0)).ToUpper();
                Debug.Log($"ButtonClick: Recognized speech text: {newMessage}");

                if (newMessage == sentence)
                {
                    one = true;
                    Debug.Log("ButtonClick: Recognized text matches the expected sentence. Flag 'one' set.");
                }
                else
                {
                    two = true;
                    Debug.Log("ButtonClick: Recognized text does NOT match the expected sentence. Flag 'two' set.");
                }
            }
            else if (result.Reason == ResultReason.NoMatch)
            {
                // NoMatch and Canceled set neither flag, so the message text is the only feedback
                // and the mic icons stay in their listening state.
                newMessage = "NOMATCH: Speech could not be recognized.";
                Debug.Log("ButtonClick: No match found for the speech.");
            }
            else if (result.Reason == ResultReason.Canceled)
            {
                var cancellation = CancellationDetails.FromResult(result);
                newMessage = $"CANCELED: Reason={cancellation.Reason} ErrorDetails={cancellation.ErrorDetails}";
                Debug.Log($"ButtonClick: Recognition canceled. {newMessage}");
            }

            lock (threadLocker)
            {
                // The message and the end of waiting are published in one locked step, so Update
                // never shows the new text while the button is still disabled.
                message = newMessage;
                waitingForReco = false;
                Debug.Log("ButtonClick: Message updated and waitingForReco set to false.");
            }



        }
    }


    // Update is called once per frame
    void Update()
    {
        lock (threadLocker)
        {
            if (startRecoButton != null)
            {
                // The button is disabled while a recognition is pending, so a click cannot start a
                // second recognizer until the current one reports.
                startRecoButton.interactable = !waitingForReco;
            }

            if (outputText != null)
            {
                outputText.text = message;
            }

        }

        if (one)
        {
            Debug.Log("Update: Flag 'one' detected. Executing success actions.");
            MicOnOff();
            tickAnim.SetActive(true);
            victorySound.Play(0); // play success sound
            Invoke(nameof(SkipButton), 5);
            one = false;
        }

        if (two)
        {
            Debug.Log("Update: Flag 'two' detected. Executing failure actions.");
            textNotMatch.SetActive(true);
            wrongAnim.SetActive(true);
            mistakeSound.Play(0); // play incorrect answer sound
            // BlankText undoes this feedback and the listening icons over the next five seconds.
            StartCoroutine(BlankText());
            two = false;
        }
    }

    IEnumerator BlankText()
    {
        Debug.Log("BlankText: Coroutine started. Waiting for 4 seconds.");
        yield return new WaitForSeconds(4);
        // Update copies the now-empty message into outputText on its next frame.
        message = string.Empty;
        unmuteButton.SetActive(false);
        muteButton.SetActive(true);
        Debug.Log("BlankText: Cleared message and toggled mute/unmute buttons.");
        yield return new WaitForSeconds(1);
        // The error indicators stay one second longer than the text, five seconds after the
        // mismatch in total.
        textNotMatch.SetActive(false);
        wrongAnim.SetActive(false);
        Debug.Log("BlankText: Deactivated error indicators.");
    }

    IEnumerator EmptyText(string newMessage)
    {
        Debug.Log("EmptyText: Coroutine started. Waiting for 3 seconds.");
        yield return new WaitForSeconds(3);
        newMessage = string.Empty;
        textNotMatch.SetActive(false);
        Debug.Log("EmptyText: Cleared textNotMatch and newMessage.");
    }

    public void SkipButton()
    {
        Debug.Log("SkipButton: Loading '23_Module4SuccessSceneClick' scene.");
        GlobalSceneManager.Instance.LoadScene("23_Module4SuccessSceneClick");
    }


    public void MicOnOff()
    {
        Debug.Log("MicOnOff: Toggling microphone UI state. Setting unmute off and mute on.");
        unmuteButton.SetActive(false);
        muteButton.SetActive(true);
    }

    public void Back()
    {
        Debug.Log($"Back: Loading '19_ClickKeyboard' scene.");
        GlobalSceneManager.Instance.LoadScene("19_ClickKeyboard");
    }
}
