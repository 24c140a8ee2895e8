/*
 * Shows a title sequence with the cursor off, then after three seconds swaps to the instruction
 * text and turns the cursor on. From then on, any key press loads the instruction video scene.
 */
using UnityEngine;

public class InstructionText : MonoBehaviour
{
    [SerializeField] private GameObject instructionTexts;
    [SerializeField] private GameObject titleSequence;
    public MouseCursor mouseCursor;
    private bool one = false;

    void Start()
    {
        instructionTexts.SetActive(false);
        mouseCursor.CursorOff();
        // Invoke looks the method up by its name string, so renaming InstructionTexts breaks this
        // without a compile error.
        Invoke("InstructionTexts", 3f);
    }

    void Update()
    {
        // one stays false until InstructionTexts has run, so keys pressed during the title do
        // nothing.
        if(Input.anyKey && one)
        {
            GlobalSceneManager.Instance.LoadScene("02_InstructionVideoScene");
        }
    }
    public void InstructionTexts()
    {
        titleSequence.SetActive(false);
        instructionTexts.SetActive(true);
        one = true;
        mouseCursor.CursorOn();
    }

    public void OnBgEnter()
    {
    }
    public void OnBgExit()
    {
    }
}
