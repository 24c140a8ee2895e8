/*
 * Writes a given message, or a default text, to the Unity console.
 */
using UnityEngine;

public class DebugHelp : MonoBehaviour
{
    public void PrintMsg(string str = "Printed Default string")
    {
        Debug.Log(str);
    }
}
