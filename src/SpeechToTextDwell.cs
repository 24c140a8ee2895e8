/*
 * Checks a spoken phrase with dwell input. Keeping the pointer on the microphone for one second
 * starts ButtonClick, and keeping it on the skip area for one second loads the success scene;
 * leaving either area cancels its pending call. ButtonClick recognizes one utterance with the
 * Azure Speech SDK, removes its last character, uppercases it and compares it with the expected
 * sentence. It passes the outcome to Update through locked fields and flags. Update plays the
 * success or failure feedback on the main thread, and on success also disables the skip area's
 * EventTrigger before the five-second move to the success scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using System;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;

using Application = UnityEngine.Application;
using UnityEngine.EventSystems;

public class SpeechToTextDwell : MonoBehaviour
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
    [SerializeField]
    private GameObject skipButton;
    [SerializeField]
    private GameObject hoverEffect;

    public AudioSource mistakeSound;
    public AudioSource victorySound;

    /// <summary>
    /// Guards message and waitingForReco, which ButtonClick writes after its await, possibly off
    /// the main thread, and Update reads every frame.
    /// </summary>
    private object threadLocker = new object();

    /// <summary>
    /// ButtonClick sets one and three together on a match and two on a mismatch; Update handles
    /// each flag and clears it.
    /// </summary>
    private bool one, two, three, four;

    /// <summary>
    /// Recognized text is compared with this only after its last character is removed and it is
    /// uppercased.
    /// </summary>
    string sentence = "I FEEL INDEPENDENT";

    private string message = string.Empty;
    public bool waitingForReco;
    public bool micPermissionGranted;

    // Start is called before the first frame update
    void Start()
    {
        // Initially, hide text indicators, animations, and hover effect.
        textNotMatch.SetActive(false);
        tickAnim.SetActive(false);
        wrongAnim.SetActive(false);
        hoverEffect.SetActive(false);

        // Deactivate the start activity panel until a delay has passed.
        startActivity.SetActive(false);
        Debug.Log("Start: Deactivated initial UI elements (textNotMatch, tickAnim, wrongAnim, hoverEffect, startActivity).");

        // Schedule the start activity after 5 seconds.
        Invoke(nameof(StartActivity), 5);
        // The StartActivity timer is also cancelled by OnExitIcon's unnamed CancelInvoke if that
        // fires within the first five seconds.
        Debug.Log("Start: Scheduled StartActivity to invoke after 5 seconds.");


        if (outputText == null)
        {
            Debug.LogError("Start: outputText property is null! Assign a UI Text element to it.");
            // StartActivity is already scheduled, so the panel still appears even when Start
            // returns here.
            return;
        }
        else if (startRecoButton == null)
        {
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
        startActivity.SetActive(true);
        startText.SetActive(false);
        Debug.Log("StartActivity: Activated startActivity and deactivated startText.");
    }

    // Dwell feature mic enter and exit methods

    public void OnMicEnter()
    {
        Debug.Log("OnMicEnter: Mouse entered microphone area. Scheduling ButtonClick after 1 second.");
        // The pointer must stay for the full second; for example, leaving after 0.6 seconds calls
        // OnMicExit, which cancels this and no recognition starts.
        Invoke(nameof(ButtonClick), 1);
        hoverEffect.SetActive(true);
        Debug.Log("OnMicEnter: Activated hoverEffect.");
    }

    public void OnExitIcon()
    {
        Debug.Log("OnExitIcon: Mouse exited icon area. Canceling all invokes.");
        // CancelInvoke with no name cancels every pending Invoke on this component, including
        // ButtonClick, StartActivity and any SkipButton timer, the five-second one set after a
        // match among them.
        CancelInvoke();
        hoverEffect.SetActive(false);


        if (four)
        {
            four = false;
            Debug.Log("OnExitIcon: Flag 'four' was true. Resetting flag and canceling any remaining invokes.");
            CancelInvoke();


        }
    }

    public void OnMicExit()
    {
        Debug.Log("OnMicExit: Mouse exited microphone area. Canceling ButtonClick invoke.");
        // Cancels only ButtonClick, so the StartActivity and SkipButton timers keep running.
        CancelInvoke(nameof(ButtonClick));
        hoverEffect.SetActive(false);
        Debug.Log("OnMicExit: Deactivated hoverEffect.");
    }

    // Dwell feature skip enter and exit methods
    public void OnSkipEnter()
    {
        Debug.Log("OnSkipEnter: Mouse entered skip button area. Scheduling SkipButton after 1 second.");
        // Loads the success scene if the pointer stays on the skip area for one second.
        Invoke(nameof(SkipButton), 1);
    }

    public void OnSkipExit()
    {
        Debug.Log("OnSkipExit: Mouse exited skip button area. Canceling SkipButton invoke.");
        // Cancels every pending SkipButton call by name, which includes the five-second one
        // scheduled after a correct answer. Flag three disables the skip EventTrigger on success,
        // so this handler no longer receives exit events.
        CancelInvoke(nameof(SkipButton));
    }

    // Call this method with an action
    // to start speech recognition

    public async void ButtonClick()
    {
        // Update the button states: show unmute button, hide mute button.
        unmuteButton.SetActive(true);
        muteButton.SetActive(false);
        Debug.Log("ButtonClick: Toggled button states (unmute active, mute inactive).");

        // Create a new speech configuration using your subscription key and region.
        SpeechConfig config = SpeechConfig.FromSubscription("YOUR_SPEECH_SUBSCRIPTION_KEY", "centralindia");
        Debug.Log("ButtonClick: Speech configuration initialized.");

        using (SpeechRecognizer recognizer = new SpeechRecognizer(config))
        {
            lock (threadLocker)
            {
                waitingForReco = true;
            }
            Debug.Log("ButtonClick: Waiting for speech recognition to complete.");


            // Listens for one utterance from the default microphone; after ConfigureAwait(false)
            // the method may continue on a thread-pool thread, so it only sets flags and locked
            // fields.
            SpeechRecognitionResult result = await recognizer.RecognizeOnceAsync().ConfigureAwait(false);
            Debug.Log("ButtonClick: Speech recognition completed. Result reason: " + result.Reason);

            string newMessage = string.Empty;
            if (result.Reason == ResultReason.RecognizedSpeech)
            {
                newMessage = result.Text.Remove(Math.Max(result.Text.Length - 1, 0)).ToUpper();
                Debug.Log($"ButtonClick: Recognized text (after formatting): {newMessage}");


                if (newMessage == sentence)
                {
                    one = true;

                    three = true;
                    Debug.Log("ButtonClick: Recognized text matches the expected sentence. Flags 'one' and 'three' set.");
                }
                else
                {
                    two = true;
                    Debug.Log("ButtonClick: Recognized text does NOT match the expected sentence. Flag 'two' set.");

                }
            }
            else if (result.Reason == ResultReason.NoMatch)
            {
                // NoMatch and Canceled set no flag, so only the message text changes and the mic
                // icons keep their listening state.
                newMessage = "NOMATCH: Speech could not be recognized.";
                Debug.Log("ButtonClick: No matching speech detected.");
            }
            else if (result.Reason == ResultReason.Canceled)
            {
                var cancellation = CancellationDetails.FromResult(result);
                newMessage = $"CANCELED: Reason={cancellation.Reason} ErrorDetails={cancellation.ErrorDetails}";
                Debug.Log($"ButtonClick: Speech recognition canceled. Reason: {cancellation.Reason}, Details: {cancellation.ErrorDetails}");
            }

            lock (threadLocker)
            {
                // Message and waitingForReco change together under the lock, so Update reads a
                // consistent pair.
                message = newMessage;
                waitingForReco = false;
                Debug.Log("ButtonClick: Updated message and reset waitingForReco flag.");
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
                // The button is made interactable every frame regardless of waitingForReco, so
                // here that field does not gate clicks or dwell starts.
                startRecoButton.interactable = true;
                Debug.Log("Update: startRecoButton set to interactable.");
            }

            if (outputText != null)
            {
                outputText.text = message;
                Debug.Log("Update: outputText updated with message.");
            }
        }

        if (one)
        {

            MicOnOff();
            tickAnim.SetActive(true);
            victorySound.Play(0); // play success sound
            Debug.Log("Update: Correct speech recognized. Activated tick animation, played victory sound, and toggled microphone.");


            // After five seconds SkipButton loads the dwell success scene.
            Invoke(nameof(SkipButton), 5);
            one = false;
        }

        if (two)
        {
            textNotMatch.SetActive(true);
            wrongAnim.SetActive(true);
            mistakeSound.Play(0); // play incorrect answer sound
            Debug.Log("Update: Incorrect speech recognized. Activated error animations and played mistake sound.");


            // BlankText clears this feedback and restores the mic icons over the next five
            // seconds.
            StartCoroutine(BlankText());
            two = false;
        }

        // This runs in the same frame as the success branch, because ButtonClick sets one and
        // three together.
        if (three)
        {
            // Disable the skip button interaction by turning off the EventTrigger component.
            skipButton.GetComponent<EventTrigger>().enabled = false;
            Debug.Log("Update: Disabled skip button via flag 'three'.");
            three = false;
        }
    }


    /// <summary>
    /// After four seconds the message is cleared and the mic icons reset; one second later the
    /// error indicators hide, five seconds after the mismatch.
    /// </summary>
    IEnumerator BlankText()
    {
        Debug.Log("BlankText: Coroutine started. Waiting for 4 seconds.");
        yield return new WaitForSeconds(4);
        message = string.Empty;
        unmuteButton.SetActive(false);
        muteButton.SetActive(true);

        Debug.Log("BlankText: Cleared message and toggled mute/unmute buttons.");
        yield return new WaitForSeconds(1);
        textNotMatch.SetActive(false);
        wrongAnim.SetActive(false);
        Debug.Log("BlankText: Deactivated error indicators (textNotMatch, wrongAnim).");

    }

    IEnumerator EmptyText(string newMessage)
    {
        Debug.Log("EmptyText: Coroutine started. Waiting for 3 seconds.");
        yield return new WaitForSeconds(3);

        newMessage = string.Empty;
        textNotMatch.SetActive(false);
        Debug.Log("EmptyText: Cleared newMessage and deactivated textNotMatch.");
    }

    public void SkipButton()
    {
        Debug.Log("SkipButton: Loading '24_Module4SuccessSceneDwell' scene.");
        GlobalSceneManager.Instance.LoadScene("24_Module4SuccessSceneDwell");
    }


    public void MicOnOff()
    {
        Debug.Log("MicOnOff: Toggling microphone UI state. Setting unmute off and mute on.");
        unmuteButton.SetActive(false);
        muteButton.SetActive(true);

    }

    public void Back()
    {
        Debug.Log($"Back: Loading '20_DwellKeyboard' scene.");
        GlobalSceneManager.Instance.LoadScene("20_DwellKeyboard");
    }
}
